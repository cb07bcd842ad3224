using UnityEngine;

/// <summary>
/// The level's walkable extents, in world units. Destinations and the selection cursor are
/// clamped into them.
/// </summary>
public class NavBounds : MonoBehaviour {

	public float minX;
	public float maxX;
	public float minY;
	public float maxY;

	/// <summary>
	/// Returns the point moved inside the extents; z is kept as it is.
	/// </summary>
	public Vector3 CheckNavExtents(Vector3 position)
	{
		Vector3 returnPoint = position;
		returnPoint.x = Mathf.Clamp(position.x, minX, maxX);
		returnPoint.y = Mathf.Clamp(position.y, minY, maxY);
		return returnPoint;
	}

	public float GetNavExtentsMaxY()
	{
		return maxY;
	}

	public float GetNavExtentsMinY()
	{
		return minY;
	}
}
