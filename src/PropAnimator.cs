using UnityEngine;

/// <summary>
/// Frame-by-frame sprite animation of a prop. An animated prop loops through its frames; a static
/// one shows only the frame last set, as a fire gone out, a fill gauge or a building part-way up.
/// </summary>
public class PropAnimator : MonoBehaviour {

	public Sprite[] animFrames;
	public float framesPerSecond = 10f;

	// Animation stops while set; SetAnimFrame still changes the frame shown
	public bool IsStatic;

	// The frames a building shows when work on it starts and when it is finished
	public int buildingFrameStart;
	public int buildingFrameEnd;

	private SpriteRenderer mySpriteRenderer;
	private int currentFrame;
	private float frameTimer;

	void Awake()
	{
		InitSpriteRenderer();
	}

	void Update()
	{
		if (!IsStatic) {
			frameTimer += Time.deltaTime;
			if (frameTimer >= 1f / framesPerSecond) {
				frameTimer = 0f;
				SetAnimFrame((currentFrame + 1) % animFrames.Length);
			}
		}
	}

	/// <summary>
	/// Finds the renderer the frames are drawn on. Awake does this; call it on a prop whose Awake
	/// has not run yet before setting a frame or colouring it.
	/// </summary>
	public void InitSpriteRenderer()
	{
		mySpriteRenderer = GetComponent<SpriteRenderer>();
	}

	public void SetAnimFrame(int frame)
	{
		currentFrame = frame;
		mySpriteRenderer.sprite = animFrames[frame];
	}

	/// <summary>
	/// True when there is more than one frame, so a builder can step through them as work goes on.
	/// </summary>
	public bool NeedsFrameUpdates()
	{
		return animFrames.Length > 1;
	}

	public int GetAnimFrames()
	{
		return animFrames.Length;
	}
}
