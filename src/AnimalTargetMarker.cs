using UnityEngine;

/// <summary>
/// Follows the animal passed to SetAnimal each frame and destroys itself once that animal's health
/// drops to zero.
/// </summary>
public class AnimalTargetMarker : MonoBehaviour
{
	private AnimalController myAnimal;

	void Start()
	{
	}

	void Update()
	{
		if (myAnimal)
		{
			gameObject.transform.position = myAnimal.transform.position;
			if (myAnimal.health <= 0)
			{
				Destroy(gameObject);
			}
		}
	}
	
	public void SetAnimal(AnimalController thisAnimal)
	{
		this.myAnimal = thisAnimal;
	}
}
