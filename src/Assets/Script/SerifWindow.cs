/*
 * Drives a dialogue window with up to four character portraits, each with an optional overlay
 * image, plus a name label, body text, a bobbing next icon and a skip button. setTextAnimation
 * runs a line in stages: the window fades in and the speaker's portrait is highlighted and faded
 * in. A CharacterShownCallback then plays the portrait effect and starts a typewriter loop that
 * reveals one character per tick. When typing ends, the next icon bobs and the caller's callback
 * runs. Tweens on this GameObject act as timers whose onupdate and oncomplete messages call
 * methods here by name, and iTween.Stop on it cancels all of them. Pending callbacks share the
 * single _tmpFunc slot, so each call that sets it replaces the earlier one.
 */
using Boo.Lang;
using UnityEngine;

[System.Serializable]
public class SerifWindow : MonoBehaviour
{
	/// <summary>
	/// True while the typewriter loop is still revealing characters; _nextIconAnimation also stops
	/// bobbing while it is set.
	/// </summary>
	private bool _textAnimationFlag;

	private int _textAnimationCount;

	private int _textAnimationLength;

	/// <summary>
	/// The one pending callback run by tmpCompleteFunc when a window fade, portrait fade or sway
	/// timer finishes.
	/// </summary>
	private ICallable _tmpFunc;

	private ICallable _textAnimationCompleteFunc;

	/// <summary>
	/// Portrait slots 0–3 for the children Character_1 to Character_4; a slot stays null when its
	/// child is missing.
	/// </summary>
	private UnityEngine.UI.Image[] _characters;

	private UnityEngine.UI.Image[] _characterSubs;

	private UnityEngine.UI.Image _windowImage;

	private UnityEngine.UI.Image _nextIconImage;

	private UnityEngine.UI.Text _nameText;

	private UnityEngine.UI.Text _text;

	private GameObject _skipButton;

	/// <summary>
	/// Target visibility of the window, set as soon as a fade starts, so setWindowAlpha knows which
	/// way the fade is heading.
	/// </summary>
	private bool _visibleFlag;

	private string _textName;

	/// <summary>
	/// Full text of the current line; also holds the displayed text stashed while the window is
	/// hidden.
	/// </summary>
	private string _textStr;

	private int _characterSelectID;

	/// <summary>
	/// Resting local y of the next icon; the bob alternates between this value and 5 above it.
	/// </summary>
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

		/// <summary>
		/// Runs the portrait effect, reveals the speaker's overlay if it has a sprite, then starts
		/// typing; the id &gt; 0 check avoids indexing slot -1 when there is no speaker.
		/// </summary>
		public void Invoke()
		{
			// Passing null replaces _tmpFunc, so a later tmpCompleteFunc from the other fade does
			// not run this callback again.
			window.setCharacterAnimation(state.id, state.effectName, null);
			if (state.id > 0 && window._characterSubs[state.characterIndex] && window._characterSubs[state.characterIndex].sprite)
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

	/// <summary>
	/// Binds child UI objects: Window and Text must exist, while Name, NextIcon, SkipButton and
	/// each Characters/Character_n with its Sub are optional. Portraits start fully transparent;
	/// overlays start empty and disabled.
	/// </summary>
	public virtual void Awake()
	{
		Transform characters = transform.Find("Characters");
		_characters = new UnityEngine.UI.Image[4];
		_characterSubs = new UnityEngine.UI.Image[4];
		int num = 0;
		int length = _characters.Length;
		while (num < length)
		{
			Transform character = (characters != null) ? characters.Find("Character_" + (num + 1)) : null;
			if (character != null)
			{
				_characters[num] = (UnityEngine.UI.Image)character.GetComponent(typeof(UnityEngine.UI.Image));
				UnityEngine.Color color = _characters[num].color;
				color.a = 0;
				_characters[num].color = color;
				if (character.Find("Sub"))
				{
					_characterSubs[num] = (UnityEngine.UI.Image)character.Find("Sub").GetComponent(typeof(UnityEngine.UI.Image));
					_characterSubs[num].sprite = null;
					_characterSubs[num].enabled = false;
				}
			}
			num++;
		}
		_windowImage = transform.Find("Window").gameObject.GetComponent<UnityEngine.UI.Image>();
		_text = transform.Find("Text").gameObject.GetComponent<UnityEngine.UI.Text>();
		if (transform.Find("Name"))
		{
			_nameText = transform.Find("Name").gameObject.GetComponent<UnityEngine.UI.Text>();
		}
		if (transform.Find("NextIcon"))
		{
			_nextIconImage = transform.Find("NextIcon").gameObject.GetComponent<UnityEngine.UI.Image>();
			_nextIconImageY = _nextIconImage.transform.localPosition.y;
			setNextIconEnabled(false);
		}
		if (transform.Find("SkipButton"))
		{
			_skipButton = transform.Find("SkipButton").gameObject;
		}
		// setText records an empty _textStr, so the following setVisible(false) hides without
		// stashing anything.
		setText(string.Empty);
		setVisible(false);
	}

	/// <summary>
	/// Target of the oncomplete messages from the fades and the sway timer; does nothing when no
	/// callback is pending.
	/// </summary>
	public virtual void tmpCompleteFunc()
	{
		if (_tmpFunc != null)
		{
			_tmpFunc.Call(new object[0]);
		}
	}

	/// <summary>
	/// Redirects later text output to another Text, blanking the current one first; resetTextObj
	/// switches back to the child named Text.
	/// </summary>
	public virtual void setTextObj(UnityEngine.UI.Text text)
	{
		_text.text = string.Empty;
		_text = text;
	}

	public virtual void resetTextObj()
	{
		_text.text = string.Empty;
		_text = transform.Find("Text").gameObject.GetComponent<UnityEngine.UI.Text>();
	}

	/// <summary>
	/// Shows or hides the window at once and cancels every tween on this object. Hiding moves the
	/// displayed text into _textStr and clears the portraits' alpha and the next icon. Showing puts
	/// that text back and sets the window alpha to 0.9.
	/// </summary>
	public virtual void setVisible(bool flag)
	{
		iTween.Stop(gameObject);
		if (flag)
		{
			if (_textStr != string.Empty)
			{
				_text.text = _textStr;
			}
			UnityEngine.Color color = _windowImage.color;
			color.a = 0.9f;
			_windowImage.color = color;
			if (transform.Find("Name"))
			{
				transform.Find("Name").gameObject.SetActive(true);
			}
			if (_skipButton)
			{
				_skipButton.SetActive(true);
			}
		}
		else
		{
			if (_textStr != string.Empty)
			{
				_textStr = _text.text;
				_text.text = string.Empty;
			}
			UnityEngine.Color color = _windowImage.color;
			color.a = 0;
			_windowImage.color = color;
			setCharactersAlpha(0f);
			setNextIconEnabled(false);
			if (transform.Find("Name"))
			{
				transform.Find("Name").gameObject.SetActive(false);
			}
			if (_skipButton)
			{
				_skipButton.SetActive(false);
			}
		}
		_visibleFlag = flag;
	}

	public virtual bool textAnimationFlag()
	{
		return _textAnimationFlag;
	}

	/// <summary>
	/// Each int is written unchanged into a Color channel, whose scale is 0–1.
	/// </summary>
	public virtual void setTextColor(int r, int g, int b)
	{
		UnityEngine.Color color = _text.color;
		color.r = r;
		_text.color = color;
		color = _text.color;
		color.g = g;
		_text.color = color;
		color = _text.color;
		color.b = b;
		_text.color = color;
	}

	public virtual void setName(string str)
	{
		_textName = str;
		// Needs a Name child, because _nameText is bound only when one exists.
		_nameText.text = str;
	}

	public virtual void setText(string str)
	{
		_text.text = str;
		_textStr = _text.text;
		setVisible(true);
	}

	/// <summary>
	/// id is the 1-based speaker slot, or 0 for none; index -1 then skips highlighting and the
	/// portrait fade. str must be non-empty, since the first tick takes Substring(0, 1). func runs
	/// when typing finishes or when endTextAnimation skips it.
	/// </summary>
	public virtual void setTextAnimation(string str, int id, string effectName, ICallable func)
	{
		CharacterAnimationState state = new CharacterAnimationState();
		state.id = id;
		state.effectName = effectName;
		iTween.Stop(gameObject);
		setNextIconEnabled(false);
		_effectName = state.effectName;
		_text.text = string.Empty;
		_textStr = str;
		_textAnimationCount = 0;
		_textAnimationLength = str.Length;
		_textAnimationCompleteFunc = func;
		_textAnimationFlag = true;
		state.characterIndex = state.id - 1;
		// Both fades take 0.4 s. setCharacterVisibleAnimation stores the callback in _tmpFunc
		// after this call has cleared it, so the callback runs when a fade completes, or at once
		// when the portrait needs no fade.
		setWindowVisibleAnimation(true, null);
		setCharacterVisibleAnimation(state.characterIndex, new CallableAction(new CharacterShownCallback(state, this).Invoke));
	}

	/// <summary>
	/// A zero-length MoveTo with a 0.005 s delay serves as a timer whose oncomplete message calls
	/// _textAnimation.
	/// </summary>
	public virtual void textAnimation()
	{
		iTween.MoveTo(gameObject, iTween.Hash("time", 0, "delay", 0.005f, "oncomplete", "_textAnimation"));
	}

	/// <summary>
	/// For "abc", the ticks show "a", "ab" and "abc" (the flag clears on the third), and a fourth
	/// tick starts the next icon and calls the completion callback.
	/// </summary>
	protected virtual void _textAnimation()
	{
		if (_textAnimationFlag)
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
		nextIconAnimation();
		if (_textAnimationCompleteFunc != null)
		{
			_textAnimationCompleteFunc.Call(new object[0]);
		}
	}

	/// <summary>
	/// Stopping the tweens can halt a portrait fade midway. Any portrait with alpha strictly
	/// between 0 and 1 is therefore snapped to opaque, while portraits at 0 stay hidden.
	/// </summary>
	public virtual void endTextAnimation()
	{
		iTween.Stop(gameObject);
		_textAnimationFlag = false;
		_text.text = _textStr;
		int length = _characters.Length;
		for (int i = 0; i < length; i++)
		{
			if (!_characters[i])
			{
				continue;
			}
			if (!(_characters[i].color.a >= 1f) && !(_characters[i].color.a <= 0f))
			{
				UnityEngine.Color color = _characters[i].color;
				color.a = 1;
				_characters[i].color = color;
			}
		}
		nextIconAnimation();
		if (_textAnimationCompleteFunc != null)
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

	/// <summary>
	/// Shows the icon and schedules _nextIconAnimation 0.5 s later; the two methods call each other
	/// until a new typing run sets _textAnimationFlag or the tweens are stopped.
	/// </summary>
	private void nextIconAnimation()
	{
		setNextIconEnabled(true);
		if (_nextIconImage != null)
		{
			iTween.MoveTo(gameObject, iTween.Hash("time", 0, "delay", 0.5f, "oncomplete", "_nextIconAnimation"));
		}
	}

	protected virtual void _nextIconAnimation()
	{
		if (_textAnimationFlag)
		{
			return;
		}
		Vector3 localPosition = _nextIconImage.transform.localPosition;
		// Toggles between rest and rest + 5; a rest of 10 gives 10, 15, 10, 15, one step every
		// half second.
		if (localPosition.y == _nextIconImageY)
		{
			localPosition.y = _nextIconImageY + 5f;
		}
		else
		{
			localPosition.y = _nextIconImageY;
		}
		_nextIconImage.transform.localPosition = localPosition;
		nextIconAnimation();
	}

	/// <summary>
	/// Fades the window over 0.4 s through setWindowAlpha and runs func on completion, or at once
	/// when the window is already in the requested state. Hiding a window that has text stashes the
	/// text and name and hides the next icon, name and skip button immediately.
	/// </summary>
	public virtual void setWindowVisibleAnimation(bool flag, ICallable func)
	{
		_tmpFunc = func;
		if (!flag && _textStr != string.Empty)
		{
			_textStr = _text.text;
			_text.text = string.Empty;
			if (transform.Find("Name"))
			{
				_textName = _nameText.text;
				_nameText.text = string.Empty;
			}
			setNextIconEnabled(false);
			if (transform.Find("Name"))
			{
				transform.Find("Name").gameObject.SetActive(false);
			}
			if (_skipButton)
			{
				_skipButton.SetActive(false);
			}
		}
		if (_visibleFlag != flag)
		{
			float from = 0f;
			float to = 0f;
			if (flag)
			{
				from = 0f;
				to = 1f;
			}
			else
			{
				from = 1f;
				to = 0f;
				// Overlays are switched off instantly while the window and portraits fade out.
				int length = _characterSubs.Length;
				for (int i = 0; i < length; i++)
				{
					if (_characterSubs[i] && _characterSubs[i].sprite)
					{
						_characterSubs[i].enabled = false;
					}
				}
			}
			iTween.Stop(gameObject);
			iTween.ValueTo(gameObject, iTween.Hash("from", from, "to", to, "time", 0.4f, "onupdate", "setWindowAlpha", "oncomplete", "tmpCompleteFunc"));
		}
		else
		{
			tmpCompleteFunc();
		}
		// setWindowAlpha reads this target state on each update of the fade.
		_visibleFlag = flag;
	}

	/// <summary>
	/// During a fade-out the portraits follow the window alpha; a fade-in leaves them to
	/// setCharacterVisibleAnimation. The name and skip button reappear only when alpha reaches
	/// exactly 1.
	/// </summary>
	protected virtual void setWindowAlpha(float a)
	{
		UnityEngine.Color color = _windowImage.color;
		color.a = a;
		_windowImage.color = color;
		if (!_visibleFlag)
		{
			setCharactersAlpha(a);
		}
		if (_visibleFlag && a == 1f)
		{
			if (transform.Find("Name"))
			{
				transform.Find("Name").gameObject.SetActive(true);
			}
			if (_skipButton)
			{
				_skipButton.SetActive(true);
			}
		}
	}

	/// <summary>
	/// id is a 0-based slot, or -1 for no speaker. The speaker is tinted white and the others grey
	/// at 0.5, so id 2 lights Character_3. A speaker that is not yet opaque fades in over 0.4 s
	/// before func runs; otherwise func runs at once.
	/// </summary>
	public virtual void setCharacterVisibleAnimation(int id, ICallable func)
	{
		if (id != -1)
		{
			int length = _characters.Length;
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
				// Remembered for setCharacterAlpha, which the onupdate message calls without an
				// index.
				_characterSelectID = id;
				_tmpFunc = func;
				iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", 0.4f, "onupdate", "setCharacterAlpha", "oncomplete", "tmpCompleteFunc"));
			}
			else if (func != null)
			{
				func.Call(new object[0]);
			}
		}
		else if (func != null)
		{
			func.Call(new object[0]);
		}
	}

	protected virtual void setCharacterAlpha(float a)
	{
		UnityEngine.Color color = _characters[_characterSelectID].color;
		color.a = a;
		_characters[_characterSelectID].color = color;
	}

	/// <summary>
	/// Sets only RGB on a portrait and its overlay, leaving alpha to the fades.
	/// </summary>
	protected virtual void setCharacterColor(int id, float r, float g, float b)
	{
		if (_characters[id] != null)
		{
			UnityEngine.Color color = _characters[id].color;
			color.r = r;
			_characters[id].color = color;
			color = _characters[id].color;
			color.g = g;
			_characters[id].color = color;
			color = _characters[id].color;
			color.b = b;
			_characters[id].color = color;
			if (_characterSubs[id] != null)
			{
				color = _characterSubs[id].color;
				color.r = r;
				_characterSubs[id].color = color;
				color = _characterSubs[id].color;
				color.g = g;
				_characterSubs[id].color = color;
				color = _characterSubs[id].color;
				color.b = b;
				_characterSubs[id].color = color;
			}
		}
	}

	/// <summary>
	/// Portraits already at alpha 0 are skipped, so hidden slots stay hidden while visible ones
	/// follow a down to 0.
	/// </summary>
	public virtual void setCharactersAlpha(float a)
	{
		int length = _characters.Length;
		for (int i = 0; i < length; i++)
		{
			if (_characters[i] == null || !(_characters[i].color.a > 0f))
			{
				continue;
			}
			UnityEngine.Color color = _characters[i].color;
			color.a = a;
			_characters[i].color = color;
		}
	}

	/// <summary>
	/// id is 1-based. Loads every sprite under the Resources path and takes index imageNum; nothing
	/// changes when the path yields no sprites.
	/// </summary>
	public virtual void setCharacterImage(int id, string imageName, int imageNum)
	{
		int num = id - 1;
		if (_characters[num] != null && Resources.LoadAll<Sprite>(imageName).Length > 0)
		{
			_characters[num].sprite = Resources.LoadAll<Sprite>(imageName)[imageNum];
		}
	}

	/// <summary>
	/// An empty name or the literal "null" clears and disables the overlay. Otherwise the first
	/// sprite at the path is assigned, but the overlay stays disabled until CharacterShownCallback
	/// enables it.
	/// </summary>
	public virtual void setCharacterSubImage(int id, string imageName)
	{
		int num = id - 1;
		if (_characterSubs[num] != null && imageName != string.Empty && imageName != "null")
		{
			if (Resources.LoadAll<Sprite>(imageName).Length > 0)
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

	/// <summary>
	/// id is 1-based. "sway" moves the portrait through five 0.1 s steps to x offsets +15, −5, +15,
	/// −5 and +5 from its start, then a 0.6 s timer calls func through tmpCompleteFunc. "test" and
	/// any other name return without calling func; a missing portrait calls it at once.
	/// </summary>
	public virtual void setCharacterAnimation(int id, string animationName, ICallable func)
	{
		_tmpFunc = func;
		Transform character = transform.Find("Characters/Character_" + id);
		if (character != null)
		{
			Vector3 position = character.position;
			if (animationName == "test")
			{
				return;
			}
			if (animationName == "sway")
			{
				position.x += 15f;
				iTween.MoveTo(character.gameObject, iTween.Hash("position", position, "time", 0.1f, "easeType", "easeOutBack"));
				position.x -= 20f;
				iTween.MoveTo(character.gameObject, iTween.Hash("position", position, "time", 0.1f, "delay", 0.1f, "easeType", "easeOutBack"));
				position.x += 20f;
				iTween.MoveTo(character.gameObject, iTween.Hash("position", position, "time", 0.1f, "delay", 0.2f, "easeType", "easeOutBack"));
				position.x -= 20f;
				iTween.MoveTo(character.gameObject, iTween.Hash("position", position, "time", 0.1f, "delay", 0.3f, "easeType", "easeOutBack"));
				position.x += 10f;
				iTween.MoveTo(character.gameObject, iTween.Hash("position", position, "time", 0.1f, "delay", 0.4f, "easeType", "easeOutBack"));
				iTween.MoveTo(gameObject, iTween.Hash("time", 0.6f, "oncomplete", "tmpCompleteFunc"));
			}
		}
		else
		{
			tmpCompleteFunc();
		}
	}

	/// <summary>
	/// Rebinds slot id (0-based) to the child at path name and resets it as Awake does; the slot is
	/// left unchanged if the path is not found.
	/// </summary>
	public virtual void setCharacter(int id, string name)
	{
		Transform character = transform.Find(name);
		if (character != null)
		{
			_characters[id] = (UnityEngine.UI.Image)character.GetComponent(typeof(UnityEngine.UI.Image));
			UnityEngine.Color color = _characters[id].color;
			color.a = 0;
			_characters[id].color = color;
			if (character.Find("Sub"))
			{
				_characterSubs[id] = (UnityEngine.UI.Image)character.Find("Sub").GetComponent(typeof(UnityEngine.UI.Image));
				_characterSubs[id].sprite = null;
				_characterSubs[id].enabled = false;
			}
		}
	}
}
