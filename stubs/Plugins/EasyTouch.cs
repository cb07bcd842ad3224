// Stands in for the EasyTouch 3 plug-in (EasyTouch and Gesture): a component placed in the level
// that reads Input each frame and raises the drag-end and pinch gestures the camera listens to.
using System;
using UnityEngine;

public class EasyTouch : MonoBehaviour {
	public delegate void GestureHandler(Gesture gesture);

	// Static, like the plug-in's: listeners subscribe without finding the component.
	public static event GestureHandler On_DragEnd;
	public static event GestureHandler On_PinchIn;
	public static event GestureHandler On_PinchOut;

	// A press that moves no more than this many pixels from where it started is a tap, not a drag.
	const float DragThreshold = 5f;

	bool pressed;
	bool dragging;
	Vector2 startPos;
	Vector2 lastPos;
	Vector2 lastMove;

	bool pinching;
	float lastPinchDistance;

	void Update() {
		int count = Input.touchCount;
		if (count >= 2) {
			// Two fingers make a pinch; a one-finger press in progress is dropped.
			pressed = false;
			dragging = false;
			Touch[] touches = Input.touches;
			UpdatePinch(touches[0], touches[1]);
			return;
		}
		pinching = false;
		if (count == 1) {
			Touch touch = Input.touches[0];
			UpdatePointer(touch.phase == TouchPhase.Began, Lifted(touch), touch.position);
		} else {
			Vector3 mouse = Input.mousePosition;
			UpdatePointer(Input.GetMouseButtonDown(0), Input.GetMouseButtonUp(0), new Vector2(mouse.x, mouse.y));
		}
	}

	// One finger or the mouse: follow the press from down to up, and report a drag when it ends.
	void UpdatePointer(bool down, bool up, Vector2 pos) {
		if (down) {
			pressed = true;
			dragging = false;
			startPos = pos;
			lastPos = pos;
			lastMove = new Vector2(0, 0);
		}
		if (!pressed) {
			return;
		}
		if (!dragging && Distance(startPos, pos) > DragThreshold) {
			dragging = true;
		}
		if (pos.x != lastPos.x || pos.y != lastPos.y) {
			lastMove = new Vector2(pos.x - lastPos.x, pos.y - lastPos.y);
		}
		lastPos = pos;
		if (up) {
			pressed = false;
			if (dragging) {
				dragging = false;
				Gesture gesture = new Gesture();
				gesture.startPosition = startPos;
				gesture.position = pos;
				gesture.deltaPosition = lastMove;
				Raise(On_DragEnd, gesture);
			}
		}
	}

	// Two fingers: compare their distance with last frame's; apart is a pinch out, together a pinch in.
	void UpdatePinch(Touch a, Touch b) {
		float dist = Distance(a.position, b.position);
		bool began = a.phase == TouchPhase.Began || b.phase == TouchPhase.Began;
		if (pinching && !began) {
			float change = dist - lastPinchDistance;
			if (change != 0) {
				Gesture gesture = new Gesture();
				gesture.startPosition = new Vector2((a.position.x + b.position.x) / 2, (a.position.y + b.position.y) / 2);
				gesture.position = gesture.startPosition;
				gesture.deltaPinch = Math.Abs(change);
				Raise(change > 0 ? On_PinchOut : On_PinchIn, gesture);
			}
		}
		lastPinchDistance = dist;
		pinching = !Lifted(a) && !Lifted(b);
	}

	static bool Lifted(Touch touch) {
		return touch.phase == TouchPhase.Ended;
	}

	static void Raise(GestureHandler handler, Gesture gesture) {
		if (handler != null) {
			handler(gesture);
		}
	}

	static float Distance(Vector2 a, Vector2 b) {
		float dx = b.x - a.x;
		float dy = b.y - a.y;
		return MathF.Sqrt(dx * dx + dy * dy);
	}
}

// What a gesture handler is given.
public class Gesture {
	public Vector2 startPosition;
	public Vector2 position;
	// The finger's last move from one frame to the next.
	public Vector2 deltaPosition;
	// How much the distance between the two fingers changed this frame (always positive).
	public float deltaPinch;

	// Angle of the drag from startPosition to position in degrees: 0 rightward, 90 up, +-180 leftward.
	public float GetSwipeOrDragAngle() {
		return Mathf.Atan2(position.y - startPosition.y, position.x - startPosition.x) * Mathf.Rad2Deg;
	}
}
