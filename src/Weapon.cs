using UnityEngine;

/// <summary>
/// A thrown or shot projectile (spear, spear-thrower spear, arrow, sling stone). The thrower sets
/// attacker and pushes it off with weaponForce; the first live animal it touches takes its damage.
/// If it comes back down to the ground without a hit, the thrower is told it missed.
/// </summary>
public class Weapon : MonoBehaviour {

	public int damage;
	public AudioClip attackSound;

	// Thrower's aim: extra lift at full range, and the push given to the body
	public float aimHelper;
	public float weaponForce;

	// Distances the thrower keeps from its target with this weapon
	public float approachRange;
	public float attackRange;

	// The human that threw it, set when it is thrown
	public GameObject attacker;

	private Rigidbody2D myRigidbody;
	private float groundHeight;

	void Start()
	{
		myRigidbody = GetComponent<Rigidbody2D>();

		// It leaves the thrower's hand above the feet, so the ground is the thrower's own height.
		groundHeight = attacker.transform.position.y;
	}

	void Update()
	{
		// Falling and below the ground: it came down without hitting anything.
		if (myRigidbody.velocity.y < 0 && transform.position.y < groundHeight) {
			if (attacker) {
				attacker.GetComponent<HumanController>().WeaponMissed();
			}
			Destroy(gameObject);
		}
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		AnimalController hitAnimal = other.gameObject.GetComponentInChildren<AnimalController>();

		// Dead animals (carcasses) are passed through.
		if (hitAnimal != null && hitAnimal.health > 0) {
			hitAnimal.DoDamage(damage, attacker);
			Destroy(gameObject);
		}
	}
}
