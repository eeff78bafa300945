/*
 * Holds an inspector-set ID for a search point and lets callers show, hide or blacken its UI
 * Image.
 */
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
        // Sets red, green and blue to zero one channel at a time and keeps alpha, so the image
        // turns black without changing its transparency.
        Color col = ((Image)GetComponent(typeof(Image))).color;
        col.r=0;((Image)GetComponent(typeof(Image))).color=col;
        col = ((Image)GetComponent(typeof(Image))).color;
        col.g=0;((Image)GetComponent(typeof(Image))).color=col;
        col = ((Image)GetComponent(typeof(Image))).color;
        col.b=0;((Image)GetComponent(typeof(Image))).color=col;


    }
    //ゲーム起動時に1度だけ呼ばれる
    public virtual void Main()
    {
    }
}
