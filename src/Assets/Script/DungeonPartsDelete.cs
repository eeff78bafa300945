using UnityEngine;

[System.Serializable]
public class DungeonPartsDelete : MonoBehaviour
{
	public bool @lock;


	public DungeonPartsDelete()
	{
		this.@lock = true;
	}
	
	public virtual void meshCombine ()
	{
	}
}
