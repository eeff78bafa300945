/*
 * Shows a picture made of imageLength panels over a background; panels whose save flag is set get
 * their stone sprite and fade in. hitEvent toggles the flagged panels between on and off, but only
 * after the previous fade reported completion through the first flagged panel. When every panel is
 * flagged, their off images are hidden.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class SliceImage : MonoBehaviour
{
	//------------------
	//インスペクターから変更していい値
	//------------------
	public string imageName = string.Empty;	//Resources
	public string changeImageName = string.Empty;	//Resources
	public int imageLength = 9;



	//------------------
	//プライベート変数
	//------------------
	private bool _hitFlag;
	private bool _onFlag;
	private bool _completeFlag;

	private bool [] _flags;

	private SliceImagePanel [] _sliceImages;





	//----------
	//初期化
	//----------
	//AWAKE
	//
	//画像パネルの取得
	public virtual void Awake()
	{
		//------------------
		//画像パネル格納
		//------------------
		_sliceImages = new SliceImagePanel[imageLength];
		// Panels are found as Images/Image_1 onward; a missing child leaves null, and later loops
		// skip null entries.
		for(var i = 0; i < imageLength; i++)
		{
			var name = "Images/Image_" + (i+1);
			var panel = transform.Find(name);
			if(panel)
				_sliceImages[i] = ((SliceImagePanel)panel.GetComponent(typeof(SliceImagePanel)));
		}
	}
	public virtual void Start()
	{
	}
	//スライス画像の初期化
	public virtual void init(int imageNum)
	{
		// Loads this image's flags from save data before reading one flag per panel index.
		Common.loadSaveGetSliceImageFlags(imageNum);
		imageName = "スライスイメージ_"+imageNum;
		changeImageName = "スライスイメージ_"+imageNum+"_石差分";

		//セーブデータから取得済みフラグを格納
		var flags = new bool[imageLength];
		for(var i = 0; i < imageLength; i++){
			flags[i] = Common.getSaveGetSliceImageFlags(i);
		}
		setSliceImages("スライスイメージ_"+imageNum, flags);
	}

	//スライス画像を置く
	public virtual void setSliceImages(string name, bool[] flags)
	{
		_flags = flags;
		_onFlag = true;

		//-------背景
		var image = ((Image)this.transform.Find("ImageBG").GetComponent(typeof(Image)));
		// The background comes from the imageName field, not the name argument; stone sprites
		// match panels by index, so the resource needs a sprite for every flagged panel index.
		image.sprite = Resources.LoadAll<Sprite>(imageName)[0];

		//-------石
		var sp = Resources.LoadAll<Sprite>(changeImageName);
		var num = 0;
		for(var i = 0; i < imageLength; i++)
		{
			//パネルが設定されてあるかどうか, _flagsの長さの配列検索, _flagsがtrueか
			if(_sliceImages[i] && i < _flags.Length && _flags[i] == true)
			{
				_sliceImages[i].setOnImage(sp[i]);
				_sliceImages[i].on();
				// Only the first flagged panel gets the callback that sets _hitFlag, so hitEvent
				// is armed once its fade finishes.
				num++;

				//終了を取る
				if(num == 1)
					_sliceImages[i].setCompleteFunc(() => {_hitFlag = true;});
			}
		}
		//終了処理
		if(num == imageLength)
		{
			_completeFlag = true;//終了フラグ
			//off画像を消す
			for(var i = 0; i < imageLength; i++)
				if(_sliceImages[i])
					_sliceImages[i].setOffImageEnabled(false);
		}
	}

	//ヒット処理(表示のオン・オフを切り替える)
	public virtual void hitEvent()
	{
		if(_hitFlag == true)
		{
			_hitFlag = false;
			var flag = false;
			for(var i = 0; i < imageLength; i++)
			{
				if(_sliceImages[i] && i < _flags.Length && _flags[i] == true)
				{
					// _onFlag true means the panels are showing, so a hit fades them out; the
					// first flagged panel then re-arms the next hit.
					if(_onFlag == false)
						_sliceImages[i].on();
					else
						_sliceImages[i].off();
					//最初の一枚で終了を取る
					if(!flag)
					{
						flag = true;
						_sliceImages[i].setCompleteFunc(() => {_hitFlag = true;});
					}
				}
			}
			_onFlag = !_onFlag;
		}
	}
	//閉じる処理
	public virtual void close()
	{
		var _backbutton = ((ButtonSetting_OnMouse)this.transform.Find("BackButton").GetComponent(typeof(ButtonSetting_OnMouse)));
		_backbutton.mouseExit();
		for(var i = 0; i < imageLength; i++)
		{
			if(_sliceImages[i] && i < _flags.Length && _flags[i] == true)
			{
				// Flagged panels are set fully to their off image before the object is
				// deactivated.
				_sliceImages[i].setAlpha(0);
			}
		}
		gameObject.SetActive(false);
	}
}
