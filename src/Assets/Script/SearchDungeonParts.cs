/*
 * Stores a dungeon part's type code and ID, set in the inspector, and returns them through
 * getters.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;

[Serializable]
public class SearchDungeonParts : MonoBehaviour
{
    //-----属性------
    public int _type;	//0:壁 1:基本地形 2:行き止まり＆曲がり角
    public int _id;

    //-----メソッド-----
    public virtual int getType(){return _type;}
    public virtual int getID(){return _id;}
    //ゲーム起動時に1度だけ呼ばれる
    public virtual void Main()
    {
    }
}
