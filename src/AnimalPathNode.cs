/*
 * Marks a point on a migration route: nodes link through NextNode, PathEnd marks the last one, and
 * migrating animals ask GetRandomPosition for a spot near it.
 */
using UnityEngine;

public class AnimalPathNode : MonoBehaviour {
    public bool PathEnd;
    private NavBounds myNavBounds;

    public AnimalPathNode NextNode;

	// Use this for initialization
    void Awake() {
        myNavBounds = FindObjectOfType(typeof(NavBounds)) as NavBounds;
    }

	void Start () {
        if (myNavBounds) {
            Vector3 bounds = transform.position;

            // Clamps only y into the NavBounds range, once at start.
            if(bounds.y > myNavBounds.GetNavExtentsMaxY()) {
                bounds.y = myNavBounds.GetNavExtentsMaxY();
                transform.position = bounds;
            } else if (bounds.y < myNavBounds.GetNavExtentsMinY()) {
                bounds.y = myNavBounds.GetNavExtentsMinY();
                transform.position = bounds;
            }
        }
	}
	
	// Update is called once per frame
	void Update () {
	}

    /// <summary>
    /// Jitters by up to 1.5 units in x and 0.25 in y.
    /// </summary>
    public Vector3 GetRandomPosition() {
        Vector3 returnPosition = transform.position;
        returnPosition.x += Random.Range(-1.5f, 1.5f);
        returnPosition.y += Random.Range(-0.25f, 0.25f);

        return returnPosition;
    }
}
