/*
 * Holds one saved prop part: its position, scale, prefab name and a special command string.
 */
using UnityEngine;

public class PropItemData
{
	public struct PropPartsData
	{
		public float xPos;
		public float yPos;
		public float zPos;
		public float xScale;
		public float yScale;
		public float zScale;
		public string prefabName;
		public string specialCommand;
	}
	
	public PropPartsData _iProp;
}
