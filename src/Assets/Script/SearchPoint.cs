using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;

[Serializable]
public class SearchPoint : MonoBehaviour
{
    //-----属性------
    public int _id;

    //-----メソッド-----
    public virtual int getID(){
        return _id;
    }
    public virtual void setActive(bool flag){
        gameObject.SetActive(flag);
    }
    public virtual void setBlackColor(){
        int num = 0;
        Color col = ((Image)GetComponent(typeof(Image))).color;
        col.r=num;((Image)GetComponent(typeof(Image))).color=col;
        num=0;
        col = ((Image)GetComponent(typeof(Image))).color;
        col.g=num;((Image)GetComponent(typeof(Image))).color=col;
        num=0;
        col = ((Image)GetComponent(typeof(Image))).color;
        col.b=num;((Image)GetComponent(typeof(Image))).color=col;


    }
    //ゲーム起動時に1度だけ呼ばれる
    public virtual void Main()
    {
    }
}
