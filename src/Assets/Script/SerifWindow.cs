using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class SerifWindow : MonoBehaviour
{
	private bool _textAnimationFlag;

	private int _textAnimationCount;

	private int _textAnimationLength;

	private ICallable _tmpFunc;

	private ICallable _textAnimationCompleteFunc;

	private UnityEngine.UI.Image[] _characters;

	private UnityEngine.UI.Image[] _characterSubs;

	private UnityEngine.UI.Image _windowImage;

	private UnityEngine.UI.Image _nextIconImage;

	private UnityEngine.UI.Text _nameText;

	private UnityEngine.UI.Text _text;

	private GameObject _skipButton;

	private bool _visibleFlag;

	private string _textName;

	private string _textStr;

	private int _characterSelectID;

	private float _nextIconImageY;

	private string _effectName;

	[System.Serializable]
	internal class CharacterAnimationState
	{
		internal int characterIndex;

		internal int id;

		internal string effectName;

		public CharacterAnimationState()
		{
		}
	}

	[System.Serializable]
	internal class CharacterShownCallback
	{
		internal CharacterAnimationState state;

		internal SerifWindow window;

		public CharacterShownCallback(CharacterAnimationState state, SerifWindow window)
		{
			this.state = state;
			this.window = window;
		}

		public void Invoke()
		{
			window.setCharacterAnimation(state.id, state.effectName, null);
			if (state.id > 0 && (bool)window._characterSubs[state.characterIndex] && (bool)window._characterSubs[state.characterIndex].sprite)
			{
				window._characterSubs[state.characterIndex].enabled = true;
			}
			window.textAnimation();
		}
	}

	public SerifWindow()
	{
		_visibleFlag = true;
		_textName = string.Empty;
	}

	public virtual void Awake()
	{
		Transform transform = base.transform.Find("Characters");
		_characters = new UnityEngine.UI.Image[4];
		_characterSubs = new UnityEngine.UI.Image[4];
		int num = 0;
		int length = Extensions.get_length(_characters);
		while (num < length)
		{
			Transform val = ((!(transform != null)) ? null : transform.Find("Character_" + (num + 1)));
			Transform transform2 = val;
			if (transform2 != null)
			{
				_characters[num] = (UnityEngine.UI.Image)transform2.GetComponent(typeof(UnityEngine.UI.Image));
				int num2 = 0;
				UnityEngine.Color color = _characters[num].color;
				float a;
				color.a = (a = num2);
				_characters[num].color = color;
				if ((bool)transform2.Find("Sub"))
				{
					_characterSubs[num] = (UnityEngine.UI.Image)transform2.Find("Sub").GetComponent(typeof(UnityEngine.UI.Image));
					_characterSubs[num].sprite = null;
					_characterSubs[num].enabled = false;
				}
			}
			num++;
		}
		_windowImage = base.transform.Find("Window").gameObject.GetComponent<UnityEngine.UI.Image>();
		_text = base.transform.Find("Text").gameObject.GetComponent<UnityEngine.UI.Text>();
		if ((bool)base.transform.Find("Name"))
		{
			_nameText = base.transform.Find("Name").gameObject.GetComponent<UnityEngine.UI.Text>();
		}
		if ((bool)base.transform.Find("NextIcon"))
		{
			_nextIconImage = base.transform.Find("NextIcon").gameObject.GetComponent<UnityEngine.UI.Image>();
			_nextIconImageY = _nextIconImage.transform.localPosition.y;
			setNextIconEnabled(false);
		}
		if ((bool)base.transform.Find("SkipButton"))
		{
			_skipButton = base.transform.Find("SkipButton").gameObject;
		}
		setText(string.Empty);
		setVisible(false);
	}

	public virtual void tmpCompleteFunc()
	{
		if (!RuntimeServices.EqualityOperator(_tmpFunc, null))
		{
			_tmpFunc.Call(new object[0]);
		}
	}

	public virtual void setTextObj(UnityEngine.UI.Text text)
	{
		_text.text = string.Empty;
		_text = text;
	}

	public virtual void resetTextObj()
	{
		_text.text = string.Empty;
		_text = base.transform.Find("Text").gameObject.GetComponent<UnityEngine.UI.Text>();
	}

	public virtual void setVisible(bool flag)
	{
		bool flag2 = true;
		iTween.Stop(base.gameObject);
		float num;
		UnityEngine.Color color;
		if (flag == flag2)
		{
			if (_textStr != string.Empty)
			{
				_text.text = _textStr;
			}
			num = 0.9f;
			color = _windowImage.color;
			float a;
			color.a = (a = num);
			_windowImage.color = color;
			if ((bool)base.transform.Find("Name"))
			{
				base.transform.Find("Name").gameObject.SetActive(value: true);
			}
			if ((bool)_skipButton)
			{
				_skipButton.SetActive(value: true);
			}
		}
		else
		{
			if (_textStr != string.Empty)
			{
				_textStr = _text.text;
				_text.text = string.Empty;
			}
			int num2 = 0;
			UnityEngine.Color color2 = _windowImage.color;
			float a2;
			color2.a = (a2 = num2);
			_windowImage.color = color2;
			setCharactersAlpha(0f);
			setNextIconEnabled(false);
			if ((bool)base.transform.Find("Name"))
			{
				base.transform.Find("Name").gameObject.SetActive(value: false);
			}
			if ((bool)_skipButton)
			{
				_skipButton.SetActive(value: false);
			}
		}
		_visibleFlag = flag;
	}

	public virtual bool textAnimationFlag()
	{
		return _textAnimationFlag;
	}

	public virtual void setTextColor(int r, int g, int b)
	{
		int num = r;
		UnityEngine.Color color = _text.color;
		float r2;
		color.r = (r2 = num);
		_text.color = color;
		int num2 = g;
		UnityEngine.Color color2 = _text.color;
		float g2;
		color2.g = (g2 = num2);
		_text.color = color2;
		int num3 = b;
		UnityEngine.Color color3 = _text.color;
		float b2;
		color3.b = (b2 = num3);
		_text.color = color3;
	}

	public virtual void setName(string str)
	{
		_textName = str;
		_nameText.text = str;
	}

	public virtual void setText(string str)
	{
		_text.text = str;
		_textStr = _text.text;
		setVisible(flag: true);
	}

	public virtual void setTextAnimation(string str, int id, string effectName, ICallable func)
	{
		CharacterAnimationState state = new CharacterAnimationState();
		state.id = id;
		state.effectName = effectName;
		iTween.Stop(base.gameObject);
		setNextIconEnabled(false);
		_effectName = state.effectName;
		_text.text = string.Empty;
		_textStr = str;
		_textAnimationCount = 0;
		_textAnimationLength = Extensions.get_length(str);
		_textAnimationCompleteFunc = func;
		_textAnimationFlag = true;
		state.characterIndex = state.id - 1;
		setWindowVisibleAnimation(flag: true, null);
		setCharacterVisibleAnimation(state.characterIndex, new CallableAction(new CharacterShownCallback(state, this).Invoke));
	}

	public virtual void textAnimation()
	{
		iTween.MoveTo(base.gameObject, iTween.Hash("time", 0, "delay", 0.005f, "oncomplete", "_textAnimation"));
	}

	protected virtual void _textAnimation()
	{
		bool flag = true;
		SerifWindow serifWindow = this;
		if (_textAnimationFlag == flag)
		{
			_textAnimationCount++;
			_text.text = _textStr.Substring(0, _textAnimationCount);
			if (_textAnimationCount == _textAnimationLength)
			{
				_textAnimationFlag = false;
			}
			textAnimation();
			return;
		}
		serifWindow.nextIconAnimation();
		if (!RuntimeServices.EqualityOperator(_textAnimationCompleteFunc, null))
		{
			_textAnimationCompleteFunc.Call(new object[0]);
		}
	}

	public virtual void endTextAnimation()
	{
		SerifWindow serifWindow = this;
		iTween.Stop(base.gameObject);
		_textAnimationFlag = false;
		_text.text = _textStr;
		int length = Extensions.get_length(_characters);
		for (int i = 0; i < length; i++)
		{
			if (!_characters[i])
			{
				continue;
			}
			if (!(_characters[i].color.a >= 1f) && !(_characters[i].color.a <= 0f))
			{
				int num = 1;
				UnityEngine.Color color = _characters[i].color;
				float a;
				color.a = (a = num);
				_characters[i].color = color;
			}
		}
		serifWindow.nextIconAnimation();
		if (!RuntimeServices.EqualityOperator(_textAnimationCompleteFunc, null))
		{
			_textAnimationCompleteFunc.Call(new object[0]);
		}
	}

	public virtual void setNextIconEnabled(bool flag)
	{
		if (_nextIconImage != null)
		{
			_nextIconImage.enabled = flag;
		}
	}

	private void nextIconAnimation()
	{
		setNextIconEnabled(flag: true);
		if (_nextIconImage != null)
		{
			iTween.MoveTo(base.gameObject, iTween.Hash("time", 0, "delay", 0.5f, "oncomplete", "_nextIconAnimation"));
		}
	}

	protected virtual void _nextIconAnimation()
	{
		SerifWindow serifWindow = this;
		if (_textAnimationFlag)
		{
			return;
		}
		if (_nextIconImage.transform.localPosition.y == _nextIconImageY)
		{
			float y;
			float num = (y = _nextIconImageY + 5f);
			Vector3 localPosition = _nextIconImage.transform.localPosition;
			localPosition.y = y;
			_nextIconImage.transform.localPosition = localPosition;
		}
		else
		{
			float y2;
			float num2 = (y2 = _nextIconImageY);
			Vector3 localPosition2 = _nextIconImage.transform.localPosition;
			localPosition2.y = y2;
			_nextIconImage.transform.localPosition = localPosition2;
		}
		serifWindow.nextIconAnimation();
	}

	public virtual void setWindowVisibleAnimation(bool flag, ICallable func)
	{
		bool flag2 = true;
		_tmpFunc = func;
		if (!flag && _textStr != string.Empty)
		{
			_textStr = _text.text;
			_text.text = string.Empty;
			if ((bool)base.transform.Find("Name"))
			{
				_textName = _nameText.text;
				_nameText.text = string.Empty;
			}
			setNextIconEnabled(false);
			if ((bool)base.transform.Find("Name"))
			{
				base.transform.Find("Name").gameObject.SetActive(value: false);
			}
			if ((bool)_skipButton)
			{
				_skipButton.SetActive(value: false);
			}
		}
		if (_visibleFlag != flag)
		{
			float from = 0f;
			float num = 0f;
			if (flag == flag2)
			{
				from = 0f;
				num = 1f;
			}
			else
			{
				from = 1f;
				num = 0f;
				int length = Extensions.get_length(_characterSubs);
				for (int i = 0; i < length; i++)
				{
					if ((bool)_characterSubs[i] && (bool)_characterSubs[i].sprite)
					{
						_characterSubs[i].enabled = false;
					}
				}
			}
			iTween.Stop(base.gameObject);
			iTween.ValueTo(base.gameObject, iTween.Hash("from", from, "to", num, "time", 0.4f, "onupdate", "setWindowAlpha", "oncomplete", "tmpCompleteFunc"));
		}
		else
		{
			tmpCompleteFunc();
		}
		_visibleFlag = flag;
	}

	protected virtual void setWindowAlpha(float a)
	{
		bool flag = true;
		float num = a;
		UnityEngine.Color color = _windowImage.color;
		float a2;
		color.a = (a2 = num);
		_windowImage.color = color;
		if (!_visibleFlag)
		{
			setCharactersAlpha(a);
		}
		if (_visibleFlag == flag && (double)a == 1.0)
		{
			if ((bool)base.transform.Find("Name"))
			{
				base.transform.Find("Name").gameObject.SetActive(value: true);
			}
			if ((bool)_skipButton)
			{
				_skipButton.SetActive(value: true);
			}
		}
	}

	public virtual void setCharacterVisibleAnimation(int id, ICallable func)
	{
		if (id != -1)
		{
			int length = Extensions.get_length(_characters);
			for (int i = 0; i < length; i++)
			{
				if (id == i)
				{
					setCharacterColor(i, 1f, 1f, 1f);
				}
				else
				{
					setCharacterColor(i, 0.5f, 0.5f, 0.5f);
				}
			}
			if (_characters[id] != null && _characters[id].color.a != 1f)
			{
				_characterSelectID = id;
				_tmpFunc = func;
				iTween.ValueTo(base.gameObject, iTween.Hash("from", 0, "to", 1, "time", 0.4f, "onupdate", "setCharacterAlpha", "oncomplete", "tmpCompleteFunc"));
			}
			else if (!RuntimeServices.EqualityOperator(func, null))
			{
				func.Call(new object[0]);
			}
		}
		else if (!RuntimeServices.EqualityOperator(func, null))
		{
			func.Call(new object[0]);
		}
	}

	protected virtual void setCharacterAlpha(float a)
	{
		float num = a;
		UnityEngine.Color color = _characters[_characterSelectID].color;
		float a2;
		color.a = (a2 = num);
		_characters[_characterSelectID].color = color;
	}

	protected virtual void setCharacterColor(int id, float r, float g, float b)
	{
		if (_characters[id] != null)
		{
			float r2 = r;
			UnityEngine.Color color = _characters[id].color;
			float r3;
			color.r = (r3 = r2);
			_characters[id].color = color;
			float g2 = g;
			UnityEngine.Color color2 = _characters[id].color;
			float g3;
			color2.g = (g3 = g2);
			_characters[id].color = color2;
			float b2 = b;
			UnityEngine.Color color3 = _characters[id].color;
			float b3;
			color3.b = (b3 = b2);
			_characters[id].color = color3;
			if (_characterSubs[id] != null)
			{
				float r4 = r;
				UnityEngine.Color color4 = _characterSubs[id].color;
				float r5;
				color4.r = (r5 = r4);
				_characterSubs[id].color = color4;
				float g4 = g;
				UnityEngine.Color color5 = _characterSubs[id].color;
				float g5;
				color5.g = (g5 = g4);
				_characterSubs[id].color = color5;
				float b4 = b;
				UnityEngine.Color color6 = _characterSubs[id].color;
				float b5;
				color6.b = (b5 = b4);
				_characterSubs[id].color = color6;
			}
		}
	}

	public virtual void setCharactersAlpha(float a)
	{
		int length = Extensions.get_length(_characters);
		for (int i = 0; i < length; i++)
		{
			if (!(_characters[i] != null) || !(_characters[i].color.a > 0f))
			{
				continue;
			}
			float a2 = a;
			UnityEngine.Color color = _characters[i].color;
			float a3;
			color.a = (a3 = a2);
			_characters[i].color = color;
		}
	}

	public virtual void setCharacterImage(int id, string imageName, int imageNum)
	{
		int num = id - 1;
		if (_characters[num] != null && Extensions.get_length(Resources.LoadAll<Sprite>(imageName)) > 0)
		{
			_characters[num].sprite = Resources.LoadAll<Sprite>(imageName)[imageNum];
		}
	}

	public virtual void setCharacterSubImage(int id, string imageName)
	{
		int num = id - 1;
		if (_characterSubs[num] != null && !(imageName == string.Empty) && !(imageName == "null"))
		{
			if (Extensions.get_length(Resources.LoadAll<Sprite>(imageName)) > 0)
			{
				_characterSubs[num].sprite = Resources.LoadAll<Sprite>(imageName)[0];
			}
		}
		else if (_characterSubs[num] != null)
		{
			_characterSubs[num].enabled = false;
			_characterSubs[num].sprite = null;
		}
	}

	public virtual void setCharacterAnimation(int id, string animationName, ICallable func)
	{
		_tmpFunc = func;
		if (id <= 0 || !(bool)base.transform.Find("Characters/Character_" + id))
		{
			tmpCompleteFunc();
			return;
		}
		Transform transform = base.transform.Find("Characters");
		GameObject gameObject = transform.Find("Character_" + id).gameObject;
		float x = gameObject.transform.position.x;
		float y = gameObject.transform.position.y;
		Vector3 position = gameObject.transform.position;
		Vector3 vector = new Vector3(x, y, position.z);
		if (gameObject != null)
		{
			if (animationName == "test")
			{
				return;
			}
			if (animationName == "sway")
			{
				vector.x += 15f;
				iTween.MoveTo(gameObject, iTween.Hash("position", vector, "time", 0.1f, "easeType", "easeOutBack"));
				vector.x -= 20f;
				iTween.MoveTo(gameObject, iTween.Hash("position", vector, "time", 0.1f, "delay", 0.1f, "easeType", "easeOutBack"));
				vector.x += 20f;
				iTween.MoveTo(gameObject, iTween.Hash("position", vector, "time", 0.1f, "delay", 0.2f, "easeType", "easeOutBack"));
				vector.x -= 20f;
				iTween.MoveTo(gameObject, iTween.Hash("position", vector, "time", 0.1f, "delay", 0.3f, "easeType", "easeOutBack"));
				vector.x += 10f;
				iTween.MoveTo(gameObject, iTween.Hash("position", vector, "time", 0.1f, "delay", 0.4f, "easeType", "easeOutBack"));
				iTween.MoveTo(base.gameObject, iTween.Hash("time", 0.6f, "oncomplete", "tmpCompleteFunc"));
			}
		}
		else
		{
			tmpCompleteFunc();
		}
	}

	public virtual void setCharacter(int id, string name)
	{
		Transform transform = base.transform.Find(name);
		if (transform != null)
		{
			_characters[id] = (UnityEngine.UI.Image)transform.GetComponent(typeof(UnityEngine.UI.Image));
			int num = 0;
			UnityEngine.Color color = _characters[id].color;
			float a;
			color.a = (a = num);
			_characters[id].color = color;
			if ((bool)transform.Find("Sub"))
			{
				_characterSubs[id] = (UnityEngine.UI.Image)transform.Find("Sub").GetComponent(typeof(UnityEngine.UI.Image));
				_characterSubs[id].sprite = null;
				_characterSubs[id].enabled = false;
			}
		}
	}
}
