/*
 * Gives scene scripts a smaller entry point to the SerifWindow on the same GameObject: it keeps
 * the window hidden at start and forwards lines, overlay images and window fades.
 */
using Boo.Lang;
using UnityEngine;

[System.Serializable]
public class SerifWindow_Search : MonoBehaviour
{
	private SerifWindow _serifWindow;

	private string[] _faceImageNames;

	public SerifWindow_Search()
	{
	}

	public virtual void Awake()
	{
		// Requires a SerifWindow on this GameObject.
		_serifWindow = (SerifWindow)GetComponent(typeof(SerifWindow));
		_faceImageNames = new string[4];
		_faceImageNames[0] = string.Empty;
		_faceImageNames[1] = "怒";
		_faceImageNames[2] = "悲";
		_faceImageNames[3] = "驚";
	}

	public virtual void Start()
	{
		_serifWindow.setVisible(false);
	}

	public virtual void setTextAnimation(string str, int id, string effectName, ICallable func)
	{
		// Output returns to the window's own Text child, and the window is shown at once before
		// the line starts.
		_serifWindow.resetTextObj();
		_serifWindow.setVisible(true);
		_serifWindow.setTextAnimation(str, id, effectName, func);
	}

	public virtual void setCharacterSubImage(int id, string effectName)
	{
		_serifWindow.setCharacterSubImage(id, effectName);
	}

	public virtual void setWindowVisibleAnimation(bool flag, ICallable func)
	{
		_serifWindow.setWindowVisibleAnimation(flag, func);
	}
}
