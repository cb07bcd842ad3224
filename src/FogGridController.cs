using UnityEngine;

public class FogGridController : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Clears a 5x5 block centred on the cell; cells past x 0 to 11 or y 0 to 10 are skipped, so a
	/// block at the corner (0,0) clears only 3x3.
	/// </summary>
	public void UnlockXY(int xGrid, int yGrid){
		// unlocks 5x5 area around xy grid
		for(int x = -2; x<3; x++){
			// ignore if beyond limits
			if (xGrid + x < 0 || xGrid + x > 11){
				continue;
			}
			for (int y = -2; y<3; y++){
				// ignore if beyond limits
				if (yGrid + y < 0 || yGrid + y > 10){
					continue;
				}
				UnlockGrid(xGrid + x, yGrid + y);
			}
		}
	}

	private void UnlockGrid(int x, int y){
		// turn off game object at position
		string thisName = "GridObject_"+x+"x_"+y+"y";
		Transform thisFogObj = transform.Find(thisName);
		if (thisFogObj){
			thisFogObj.gameObject.SetActive(false);
		}
	}

}
