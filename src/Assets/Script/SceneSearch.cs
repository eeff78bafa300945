/*
 * Runs the dungeon exploration scene. On start it shows the layout for the current character,
 * indexes its floor parts and pending events by grid cell, and opens the UI either after a name
 * banner or at once. Arrow keys go through buttonDown to buttonMove, which steps or turns the
 * camera through DungeonCamera. Each finished animation calls completeCameraMove or
 * completeDirMove, which reopen input and repeat the move while a key is still held. Reaching a
 * cell fires its event, records it in Common and updates the map, and leaving the scene saves
 * progress through Common before loading the next one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using Boo.Lang;

[Serializable]
public class SceneSearch : MonoBehaviour
{
    //-----属性------

    public int debug_characterID;
    /// <summary>
    /// Banner that shows text and then runs a callback; used for the area name and for every pickup
    /// message.
    /// </summary>
    DungeonFieldName _fieldName;
    DungeonIcons _hpIcon;
    DungeonIcons _cardIcon;
    /// <summary>
    /// Added in Awake. It delays the first-visit banner, and stopAllFunc clears it before each
    /// event message.
    /// </summary>
    TimerFunc _timerFunc;
    GameObject _camera;	//MainCamera
    DungeonMap _dungeonMap;
    GameObject _title;
    GameObject _menuButtons;
    GameObject _backButton;
    /// <summary>
    /// _buttonDownFlag and _buttonDownName hold the pressed direction ("Up", "Down", "Left" or
    /// "Right"). buttonMove reads both, so a held key moves again as soon as the previous animation
    /// ends.
    /// </summary>
    bool _buttonDownFlag;//ボタンが押されているかどうかのフラグ
    string _buttonDownName;
    /// <summary>
    /// Movement gate: it is set to false while the camera moves or turns and during fades, and set
    /// to true when a step finishes.
    /// </summary>
    bool _inputFlag;
    /// <summary>
    /// Facing from 0 to 3 in 90-degree turns: 0 looks along +z, 1 along +x, 2 along -z and 3 along
    /// -x, which matches the steps in buttonMoveFront and buttonMoveBack.
    /// </summary>
    int _dirID;
    /// <summary>
    /// Player grid cell, where one cell is 4 local units. Start never assigns it, so the player
    /// begins at cell 0,0.
    /// </summary>
    int _positionNumX;//ダンジョンのx座標の数値
    int _positionNumZ;
    Vector3 _position = new Vector3();
    /// <summary>
    /// Maps a "x z" key to the dungeon part at that cell. A cell with no entry cannot be entered.
    /// </summary>
    Hash _dungeonPartPositionObjs = new Hash();
    /// <summary>
    /// Maps a "x z" key to an event that has not fired yet. getEvent clears entries as they fire,
    /// except for warps.
    /// </summary>
    Hash _dungeonEventPositionObjs = new Hash();
    bool _testPushFlag;
    bool _testPushFlag2;
    AudioSource _audioSource_Click;
    AudioSource _audioSource_ItemGet;
    /// <summary>
    /// Whether an arrow key was held in the previous frame, so buttonUp runs once on release
    /// instead of on every idle frame.
    /// </summary>
    bool _keyPush;
    /// <summary>
    /// Tracks the Space hold so the camera speed changes only when the key is pressed or released.
    /// </summary>
    bool _keySpacePush;

    //-----メソッド-----
    //メソッド名で、起動タイミング制御

    //Awakeは、ゲーム起動時、スクリプトが有効になった時に呼ばれる
    public virtual void Awake()
    {
        Common.init();
        Common.initUpLife();
        Common.enemyLife = 0;

        _timerFunc = gameObject.AddComponent<TimerFunc>();

        // The UI references are resolved here because Start, which runs after Awake, hides them
        // first thing.
        Transform canvas = GameObject.Find("Canvas").transform;
        _title = canvas.Find("Title").gameObject;
        _fieldName = canvas.Find("FieldName").GetComponent<DungeonFieldName>();
        _hpIcon = canvas.Find("HPs").GetComponent<DungeonIcons>();
        _cardIcon = canvas.Find("Cards").GetComponent<DungeonIcons>();
        _camera = GameObject.Find("Main Camera");
        _dungeonMap = canvas.Find("DungeonMap").GetComponent<DungeonMap>();
    }

    //Startは、Updateが呼ばれる前に呼ばれる
    public virtual void Start()
    {
        Transform canvas = GameObject.Find("Canvas").transform;
        _audioSource_Click = GameObject.Find("SE/Click").GetComponent<AudioSource>();
        _audioSource_ItemGet = GameObject.Find("SE/ItemGet").GetComponent<AudioSource>();

        // Everything stays hidden until the intro branch below turns it on.
        _title.SetActive(false);
        _hpIcon.gameObject.SetActive(false);
        _cardIcon.gameObject.SetActive(false);
        _dungeonMap.gameObject.SetActive(false);

        // A positive inspector value replaces the character ID stored in Common.
        if(debug_characterID > 0)Common.setCharacterID(debug_characterID);
        Transform dungeonParts = GameObject.Find("DungeonParts").transform;
        // Only DungeonParts_0 to DungeonParts_9 are checked. The one whose number equals the
        // character ID is shown and every other one that exists is hidden.
        int partAllNum=10;
        for(int i=0; i<partAllNum; i++){
            if(dungeonParts.Find("DungeonParts_"+i)){
                if(Common.getCharacterID() != i)
                {
                    dungeonParts.Find("DungeonParts_"+i).gameObject.SetActive(false);
                }
                else
                {
                    dungeonParts.Find("DungeonParts_"+i).gameObject.SetActive(true);
                }
            }
        }

        //スライス画像セーブフラグのロード
        Common.loadSaveGetSliceImageFlags(Common.getCharacterID());

        //ダンジョンイベントのセーブフラグのロード
        bool saveFlag = Common.loadSaveGetDungeonEventFlags (Common.getCharacterID());

        //ダンジョンイベントを配置する
        int cNum = 0;
        // GetComponentInChildren returns the layout's own Transform, so this loop visits its
        // direct children. Keys divide local positions by 4: a part at x 8, z 12 gets the key "2
        // 3". A position that is not a multiple of 4 gives a fractional key such as "1.5 3", which
        // movement never produces.
        foreach(Transform parts in dungeonParts.Find("DungeonParts_"+Common.getCharacterID()).GetComponentInChildren<Transform>()){
            if (parts.tag == "DungeonPart"){
                _dungeonPartPositionObjs [(parts.localPosition.x / 4) + " " + (parts.localPosition.z / 4)] = parts.gameObject;
            }
            else if (parts.name == "Events")
            {
                //カードの数チェック
                cNum = 0;

                // cNum is reset for each child named Events, so the count passed to setIconLength
                // comes from the last such container.
                foreach (Transform  eve in parts.gameObject.GetComponentInChildren<Transform> ()) {
                    if (eve.tag == "DungeonEvent") {
                        DungeonEvent dunEve = (DungeonEvent)eve.GetComponent (typeof(DungeonEvent)); 
                        // The number before the first underscore in the event name is 1-based: a
                        // name beginning "3_" uses save flag index 2.
                        string[] dunEveName = eve.name.Split ("_" [0]);

                        // Every Card event is counted whether or not it was collected, so the icon
                        // row length is the total number of cards.
                        if (dunEve.getType () == "Card") {
                            cNum++;
                        }
                        //最初のイベントにはシーン移動はないから
                        if (dunEve.getType () != "SceneChange" && dunEve.getType () != "Warp" && saveFlag == true && Common.getSaveGetDungeonEventFlags (Convert.ToInt32 (dunEveName [0]) - 1) == true) {
                            // Events already collected (save data loaded and flag set), other than
                            // SceneChange and Warp, are hidden and their effect is applied again:
                            // a card icon lights, or a life icon lights and 1000 is added through
                            // Common.addUpLife. All other events are indexed so they can trigger.
                            if (dunEve.getType () == "Card") {
                                _cardIcon.iconOn ();
                            } else if (dunEve.getType () == "Life") {
                                _hpIcon.iconOn ();
                                Common.addUpLife (1000);
                            }
                            eve.gameObject.SetActive (false);
                        } else {
                            _dungeonEventPositionObjs [(eve.localPosition.x / 4) + " " + (eve.localPosition.z / 4)] = eve.gameObject;
                        }
                    }
                }
            }
        }
        _cardIcon.setIconLength(cNum);

        //マップアイコン色ロード
        Common.loadGetDungeonMapStatus (Common.getCharacterID());

        //ダンジョンマップの生成
        _dungeonMap.initMapIcon (Common.getCharacterID());

        // Input stays closed until one of the intro branches below opens it.
        _inputFlag=false;
        _menuButtons = canvas.Find("MenuButtons").gameObject;
        _menuButtons.SetActive(false);
        _backButton = canvas.Find("BackButton").gameObject;
        _backButton.SetActive(false);

        string text = Common.getDungeonName(Common.getCharacterID());

        //初めての場所なら演出する
        if (!(Common.getSearchFirstFlags(Common.getCharacterID()))) {
            //初めての場所フラグを出して
            Common.setSearchFirstFlags(Common.getCharacterID(), true);
            //現在地のマップアイコンを設置して
            dungeonMovePositionSave();
            // First visit: the flag is set at once and the start cell is drawn on the map. After
            // 0.5 seconds the area name appears, and the UI and input open only in the banner's
            // callback, so the player cannot move during the banner.
            _timerFunc.setFunc(delegate {
                _fieldName.setText(text, new CallableAction(delegate{
                    _fieldName.setDelay(1.5f);
                    _buttonDownFlag=false;
                    _inputFlag=true;
                    _menuButtons.SetActive(true);
                    _backButton.SetActive(true);
                    _dungeonMap.gameObject.SetActive(true);
                    _title.SetActive(true);
                    _fieldName.gameObject.SetActive(true);
                    _hpIcon.gameObject.SetActive(true);
                    _cardIcon.gameObject.SetActive(true);
                    GameObject.Find("Canvas/Title/Text").GetComponent<Text>().text=text;
                }));
            },0.5f);
        }
        else
        {
            //すぐに移動出来るようにする
            _buttonDownFlag=false;
            // Repeat visit: the same UI setup as the banner callback, done immediately.
            _fieldName.setDelay(1.5f);
            _inputFlag=true;
            _menuButtons.SetActive(true);
            _backButton.SetActive(true);
            _dungeonMap.gameObject.SetActive(true);
            _title.SetActive(true);
            _fieldName.gameObject.SetActive(true);
            _hpIcon.gameObject.SetActive(true);
            _cardIcon.gameObject.SetActive(true);
            GameObject.Find("Canvas/Title/Text").GetComponent<Text>().text=text;
        }

        // Tints the shared wall and floor materials by character ID. For IDs outside 1 to 5 the
        // materials are not changed here.
        Color col = new Color();
        if(Common.getCharacterID() == 1)
        {
            col = new Color(1f, 1f, 1f, 1f);
            ((Material)Resources.Load("Materials/壁_1")).SetColor("_Color", col);
            ((Material)Resources.Load("Materials/地面_1")).SetColor("_Color", col);
        }
        else if(Common.getCharacterID() == 2)
        {
            col = new Color(1f, 0.9f, 1f, 1f);
            ((Material)Resources.Load("Materials/壁_1")).SetColor("_Color", col);
            ((Material)Resources.Load("Materials/地面_1")).SetColor("_Color", col);
        }
        else if(Common.getCharacterID() == 3)
        {
            col = new Color(1f, 1f, 0.9f, 1f);
            ((Material)Resources.Load("Materials/壁_1")).SetColor("_Color", col);
            ((Material)Resources.Load("Materials/地面_1")).SetColor("_Color", col);
        }
        else if(Common.getCharacterID() == 4)
        {
            col = new Color(1f, 0.8f, 0.7f, 1f);
            ((Material)Resources.Load("Materials/壁_1")).SetColor("_Color", col);
            ((Material)Resources.Load("Materials/地面_1")).SetColor("_Color", col);
        }
        else if(Common.getCharacterID() == 5)
        {
            col = new Color(0.8f, 0.8f, 0.8f, 1f);
            ((Material)Resources.Load("Materials/壁_1")).SetColor("_Color", col);
            ((Material)Resources.Load("Materials/地面_1")).SetColor("_Color", col);
        }
    }

    //Updateは毎フレーム呼ばれる
    public virtual void Update()
    {
        // Keys are read only while the menu buttons are visible. Pickup messages, the intro and
        // scene fades hide them.
        if(_menuButtons && _menuButtons.activeSelf==true)
        {
            // A held arrow calls buttonDown every frame, and buttonMove ignores the call while
            // _inputFlag is false. Up wins over Down, Left and Right when several arrows are held.
            if(Input.GetKey(KeyCode.UpArrow))
            {
                buttonDown("Up");
                _keyPush=true;
            }
            else if(Input.GetKey(KeyCode.DownArrow))
            {
                buttonDown("Down");
                _keyPush=true;
            }
            else if(Input.GetKey(KeyCode.LeftArrow))
            {
                buttonDown("Left");
                _keyPush=true;
            }
            else if(Input.GetKey(KeyCode.RightArrow))
            {
                buttonDown("Right");
                _keyPush=true;
            }
            else if(_keyPush==true)
            {
                buttonUp();
                _keyPush=false;
            }

            // Holding Space raises the camera move speed to 15 and the turn speed to 300.
            // Releasing it restores 5 and 130.
            if(Input.GetKey(KeyCode.Space)==true)
            {
                if(!_keySpacePush)
                {
                    _keySpacePush=true;
                    ((DungeonCamera)_camera.GetComponent(typeof(DungeonCamera))).setSpeed(15);
                    ((DungeonCamera)_camera.GetComponent(typeof(DungeonCamera))).setDirSpeed(300);
                }
            }
            else if(!Input.GetKey(KeyCode.Space) && _keySpacePush==true)
            {
                _keySpacePush=false;
                ((DungeonCamera)_camera.GetComponent(typeof(DungeonCamera))).setSpeed(5);
                ((DungeonCamera)_camera.GetComponent(typeof(DungeonCamera))).setDirSpeed(130);
            }
        }
    }

    /// <summary>
    /// Moves only onto a cell that has a dungeon part, and locks input until DungeonCamera calls
    /// completeCameraMove. Example: cell 2,3 targets local x 8, z 12 and keeps the camera height.
    /// </summary>
    public virtual void cameraMove(int x, int z)
    {
        if (checkCourse (x, z) == true) {
            _inputFlag = false;

            _positionNumX = x;
            _positionNumZ = z;

            _position.x = 4 * x;
            _position.y = _camera.transform.localPosition.y;
            _position.z = 4 * z;
            ((DungeonCamera)_camera.GetComponent (typeof(DungeonCamera))).move (_position, new CallableAction(delegate() {completeCameraMove ();}));
        }
    }

    public virtual void dirMove(int dirNum)
    {
        _inputFlag=false;
        _dirID = dirNum;
        // The facing wraps around: turning left from 0 gives -1, which becomes 3, and turning
        // right from 3 gives 4, which becomes 0. The target rotation is the facing times 90
        // degrees.
        if(_dirID<0)_dirID=3;
        else if(_dirID>3)_dirID=0;

        int rotY = 0;
        if(_dirID==0)rotY=0;
        else if(_dirID==1)rotY=90;
        else if(_dirID==2)rotY=180;
        else if(_dirID==3)rotY=270;
        ((DungeonCamera)_camera.GetComponent(typeof(DungeonCamera))).rotationY(rotY, new CallableAction(delegate(){completeDirMove();}));
    }

    public virtual void completeDirMove()
    {
        // After a turn, input reopens and a key that is still held acts immediately.
        _inputFlag=true;
        buttonMove();
    }

    public virtual void completeCameraMove()
    {
        // Draws the new cell and marks its walkable neighbours before the event check.
        dungeonMovePositionSave();

        //イベント確認
        DungeonEvent eve=getEvent(_positionNumX,_positionNumZ);
        // type stays empty when the cell has no event, which leads to the input reopening at the
        // end.
        string type = "";
        if(eve!=null)
        {
            //ダンジョンイベントフラグを保存しておく
            type = eve.getType();
            string[] eveName = eve.gameObject.name.Split ("_" [0]);
            // Boss events are not recorded as collected, so Start keeps them active on later
            // loads.
            if (type != "Boss") {
                Common.setSaveGetDungeonEventFlags (Convert.ToInt32 (eveName [0]) - 1, true);
            }

            if(type=="Card")
            {
                playSe_ItemGet();
                // Each pickup branch plays the sound, cancels timers, ends the event object,
                // applies the reward, clears the held key and hides the menu. With the menu
                // hidden, Update reads no keys until the message callback shows the menu again.
                _timerFunc.stopAllFunc();
                eve.endAction();
                // Card event IDs are offset by 40: ID 43 sets release flag 2 and shows the name
                // from Common.getCardDataNum(5, 3).
                Common.setCardReleaseFlags(eve.getID()-40-1,true);
                _cardIcon.iconOn();
                _timerFunc.stopAllFunc();
                buttonUp();
                _inputFlag=false;
                _menuButtons.SetActive(false);
                _fieldName.setText("カード["+Common.getCardDataName(Common.getCardDataNum(5,eve.getID()-40))+"]をゲットしました！",new CallableAction(delegate{
                    _inputFlag=true;
                    _menuButtons.SetActive(true);
                }));
            }
            else if(type=="Life")
            {
                playSe_ItemGet();
                _timerFunc.stopAllFunc();
                eve.endAction();
                _hpIcon.iconOn();
                _timerFunc.stopAllFunc();
                buttonUp();
                _inputFlag=false;
                _menuButtons.SetActive(false);
                Common.addUpLife(1000);
                _fieldName.setText("ライフ(+1000)をゲットしました！",new CallableAction(delegate{
                    _inputFlag=true;
                    _menuButtons.SetActive(true);
                }));
            }
            else if(type=="Piece")
            {
                playSe_ItemGet();
                _timerFunc.stopAllFunc();
                eve.endAction();
                _timerFunc.stopAllFunc();
                buttonUp();
                _inputFlag=false;
                _menuButtons.SetActive(false);
                // The piece ID is 0-based for the save flag but shown 1-based: ID 0 appears as
                // piece 1.
                Common.setSaveGetSliceImageFlags(eve.getID(),true);
                _fieldName.setText_piece("画像のピース"+(eve.getID()+1)+"をゲットしました！",eve.getID(),new CallableAction(delegate{
                    _inputFlag=true;
                    _menuButtons.SetActive(true);
                }));
            }
            else if (type == "Talk")
            {
                playSe_ItemGet ();
                _timerFunc.stopAllFunc ();
                eve.endAction ();
                _timerFunc.stopAllFunc ();
                buttonUp ();
                _inputFlag = false;
                _menuButtons.SetActive (false);
                _fieldName.setText (eve.getText (), new CallableAction(delegate {
                    _inputFlag = true;
                    _menuButtons.SetActive (true);
                }));
            }
            else if(type=="Warp")
            {
                playSe_ItemGet();
                _timerFunc.stopAllFunc();
                // Warp text holds "x_z_angle". An empty text skips the teleport.
                if(eve.getText()!=string.Empty)
                {
                    _inputFlag=false;
                    GameObject.Find("Canvas").transform.Find("EffectFilm").gameObject.GetComponent<EffectFilm>().fadeOut(new CallableAction(delegate{
                        // With "3_5_90", the fade-out callback moves the camera to local x 12, z
                        // 20, sets the facing to 1 and rotates instantly. The fade-in then calls
                        // completeDirMove to reopen input.
                        string[] num=eve.getText().Split("_"[0]);
                        _positionNumX=int.Parse(num[0]);
                        _positionNumZ=int.Parse(num[1]);

                        Vector3 pos = _camera.transform.localPosition;
                        pos.x = float.Parse(num[0])*4;
                        pos.z = float.Parse(num[1])*4;
                        _camera.transform.localPosition = pos;
                        int dir = int.Parse(num[2]);
                        // An angle other than 0, 90, 180 or 270 leaves _dirID unchanged.
                        if(dir==0)_dirID=0;
                        else if(dir==90)_dirID=1;
                        else if(dir==180)_dirID=2;
                        else if(dir==270)_dirID=3;

                        iTween.RotateTo(_camera, iTween.Hash(
                            "y", float.Parse(num[2]),
                            "time", 0,
                            "islocal", true,
                            "easeType", "linear"
                        ));
                        ((DungeonCamera)_camera.GetComponent(typeof(DungeonCamera))).setSaveDir(dir);
                        GameObject.Find("Canvas").transform.Find("EffectFilm").gameObject.GetComponent<EffectFilm>().fadeIn(new CallableAction(completeDirMove));
                    }));
                }
            }
            else if(type=="Boss")
            {
                playSe_ItemGet();
                // Boss marks its map icon, stores its ID as the talk ID and leaves for SceneBattle
                // through the same save path as the back button.
                _dungeonMap.mapIconEvent_Boss(_positionNumX,_positionNumZ);
                Common.setSceneTalkID(eve.getID());
                fadeOutSceneChange("SceneBattle");
            }
        }

        // Warp reopens input from its fade-in callback and Boss leaves the scene, so both skip
        // this step.
        if(type!="Warp" && type!="Boss")
        {
            _inputFlag=true;
            buttonMove();
        }
    }

    public virtual void buttonDown(string name)
    {
        // Stores the held direction and tries to act on it at once.
        _buttonDownName = name;
        _buttonDownFlag = true;
        buttonMove();
    }

    public virtual void buttonUp()
    {
        _buttonDownName = "";
        _buttonDownFlag = false;
    }


    public virtual void buttonMove()
    {
        // The single entry point for movement. It acts only when input is open and a key is held:
        // Up and Down step along the facing, and Left and Right turn.
        if(_inputFlag==true)
        {
            if(_buttonDownFlag == true)
            {
                if (_buttonDownName == "Up") {
                    buttonMoveFront ();
                } else if (_buttonDownName == "Down") {
                    buttonMoveBack ();
                } else if (_buttonDownName == "Left") {
                    buttonMoveLeft ();
                } else if (_buttonDownName == "Right") {
                    buttonMoveRight ();
                }
            }
        }
    }

    public virtual void buttonMoveFront()
    {
        if(_dirID==0)cameraMove(_positionNumX , _positionNumZ+1);
        else if(_dirID==1)cameraMove(_positionNumX+1, _positionNumZ);
        else if(_dirID==2)cameraMove(_positionNumX , _positionNumZ-1);
        else if(_dirID==3)cameraMove(_positionNumX-1, _positionNumZ);
    }

    public virtual void buttonMoveBack()
    {
        if(_dirID==0)cameraMove(_positionNumX , _positionNumZ-1);
        else if(_dirID==1)cameraMove(_positionNumX-1, _positionNumZ);
        else if(_dirID==2)cameraMove(_positionNumX , _positionNumZ+1);
        else if(_dirID==3)cameraMove(_positionNumX+1, _positionNumZ);
    }

    public virtual void buttonMoveLeft()
    {
        dirMove(_dirID-1);
    }
    public virtual void buttonMoveRight()
    {
        dirMove(_dirID+1);
    }

    public virtual bool checkCourse(int x, int z)
    {
        // A cell is walkable when the lookup yields a GameObject. A missing key gives null, which
        // Unity converts to false.
        return (GameObject)_dungeonPartPositionObjs[x + " " + z];
    }

    public virtual DungeonEvent getEvent(int x, int z)
    {
        // Events other than Warp are removed when first looked up, so each fires once per scene
        // load. Warps stay and fire on every visit.
        if(_dungeonEventPositionObjs[x + " " + z]!=null)
        {
            DungeonEvent eve=(DungeonEvent)((GameObject)_dungeonEventPositionObjs[x + " " + z]).GetComponent(typeof(DungeonEvent));
            if(eve.getType()!="Warp")_dungeonEventPositionObjs[x + " " + z]=null;
            return eve;
        }
        else return null;
    }

    public virtual void buttonBackScene()
    {
        playSe_Click();
        fadeOutSceneChange("SceneMain");
    }

    public virtual void fadeOutSceneChange(string name)
    {
        // Locks input and shows BlockImage. After the fade-out it saves the slice-image and event
        // flags, copies each map icon status into Common, saves all data and then loads the named
        // scene.
        _inputFlag=false;
        if(!_testPushFlag2)
        {
            Transform canvas = GameObject.Find("Canvas").transform;
            canvas.Find("BlockImage").gameObject.SetActive(true);
            GameObject.Find("Canvas").transform.Find("EffectFilm").gameObject.GetComponent<EffectFilm>().fadeOut(new CallableAction(delegate{
                //セーブ データ  データ・ゲーム進行位置
                //現在のスライス画像セーブフラグ
                Common.saveSaveGetSliceImageFlags(Common.getCharacterID());
                //現在地のダンジョンイベントセーブフラグ
                Common.saveSaveGetDungeonEventFlags(Common.getCharacterID());
                //現在地のダンジョンマップ
                Hash list = _dungeonMap.getMapIconStatus ();
                foreach (string key in list.Keys) {
                    // Each map icon key is a grid key whose dungeon part has a numeric name used
                    // as a 1-based ID: a part named "7" stores its status at index 6. Every key
                    // must have such a part in the lookup.
                    int id = Convert.ToInt32 (((GameObject)_dungeonPartPositionObjs [key]).name);
                    int st = Convert.ToInt32 (list [key]);
                    Common.moveDungeonStatus (id - 1, st);
                }
                Common.saveGetDungeonMapStatus(Common.getCharacterID());

                Common.dataSave();
                SceneManager.LoadScene(name);
            }));
        }
    }

    public virtual void dungeonMovePositionSave()
    {
        // Draws the current cell, then marks each of the four neighbouring cells that has a
        // dungeon part as reachable.
        string key = _positionNumX + " " + _positionNumZ;
        //自分のいる場所
        _dungeonMap.createMapIcon (_positionNumX,_positionNumZ);

        //上下左右に移動できる条件の場合…
        key=(_positionNumX+1)+" "+_positionNumZ;
        if((GameObject)_dungeonPartPositionObjs[key]){
            _dungeonMap.createMapIcon_next (_positionNumX+1,_positionNumZ);
        }
        key=(_positionNumX-1)+" "+_positionNumZ;
        if((GameObject)_dungeonPartPositionObjs[key]){
            _dungeonMap.createMapIcon_next (_positionNumX-1,_positionNumZ);
        }
        key=_positionNumX+" "+(_positionNumZ+1);
        if((GameObject)_dungeonPartPositionObjs[key]){
            _dungeonMap.createMapIcon_next (_positionNumX,_positionNumZ+1);    
        }
        key = _positionNumX + " " + (_positionNumZ-1);
        if((GameObject)_dungeonPartPositionObjs[key]){
            _dungeonMap.createMapIcon_next (_positionNumX,_positionNumZ-1);
        }
    }

    public virtual void playSe_Click(){
        // Both sound helpers do nothing if Start found no AudioSource component on the object.
        if(_audioSource_Click)_audioSource_Click.Play();
    }
    public virtual void playSe_ItemGet(){
        if(_audioSource_ItemGet)_audioSource_ItemGet.Play();
    }
    //ゲーム起動時に1度だけ呼ばれる
    public virtual void Main()
    {
    }
}
