// Stands in for the "2D NavMesh PathFinding" plug-in's NavMesh2D: the level's walkable area, kept
// as a union of rectangles that the level registers, with point tests and smoothed paths over it.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class NavMesh2D {
	// One walkable rectangle. Boxes that overlap or touch share a group: a path can only be made
	// inside one group.
	class Box {
		public float xMin, yMin, xMax, yMax;
		public int group = -1;

		public bool Contains(float x, float y) {
			return x >= xMin - Eps && x <= xMax + Eps && y >= yMin - Eps && y <= yMax + Eps;
		}

		public bool Touches(Box other) {
			return xMin <= other.xMax + Eps && other.xMin <= xMax + Eps
				&& yMin <= other.yMax + Eps && other.yMin <= yMax + Eps;
		}
	}

	// Points this close to an edge count as inside, so points on shared edges are walkable.
	const float Eps = 0.0001f;

	static List<Box> boxes = new List<Box>();

	// Called by the level builder: the rectangles (world units) become the whole walkable area.
	// An empty call clears it.
	public static void SetWalkableArea(params Rect[] rects) {
		boxes.Clear();
		foreach (Rect r in rects) {
			Box box = new Box();
			box.xMin = Math.Min(r.x, r.x + r.width);
			box.xMax = Math.Max(r.x, r.x + r.width);
			box.yMin = Math.Min(r.y, r.y + r.height);
			box.yMax = Math.Max(r.y, r.y + r.height);
			boxes.Add(box);
		}
		// Flood the groups of touching boxes.
		int groups = 0;
		foreach (Box first in boxes) {
			if (first.group >= 0) {
				continue;
			}
			first.group = groups;
			List<Box> open = new List<Box>();
			open.Add(first);
			while (open.Count > 0) {
				Box box = open[open.Count - 1];
				open.RemoveAt(open.Count - 1);
				foreach (Box other in boxes) {
					if (other.group < 0 && other.Touches(box)) {
						other.group = groups;
						open.Add(other);
					}
				}
			}
			groups++;
		}
	}

	public static bool SceneHasNavmesh() {
		return boxes.Count > 0;
	}

	// z is ignored.
	public static bool IsPointInNavMesh(Vector3 point) {
		return BoxAt(point.x, point.y, -1) != null;
	}

	// Points from start to end inside the area, with no corner that a straight line could skip.
	// The first point is start (or, when start lies off the area, the nearest walkable point to it
	// in the part that holds end); the last is end. Null when no path can be made: end off the area,
	// or start inside a part of the area that does not connect to end's.
	public static List<Vector2> GetSmoothedPath(Vector2 start, Vector2 end) {
		Box endBox = BoxAt(end.x, end.y, -1);
		if (endBox == null) {
			return null;
		}
		int group = endBox.group;
		Vector2 from = start;
		if (BoxAt(start.x, start.y, group) == null) {
			if (BoxAt(start.x, start.y, -1) != null) {
				return null;
			}
			from = NearestPoint(start, group);
		}
		List<Vector2> corners = FindCorners(from, end, group);
		if (corners == null) {
			return null;
		}
		return Smooth(corners);
	}

	static Box BoxAt(float x, float y, int group) {
		foreach (Box box in boxes) {
			if ((group < 0 || box.group == group) && box.Contains(x, y)) {
				return box;
			}
		}
		return null;
	}

	static Vector2 NearestPoint(Vector2 p, int group) {
		Vector2 best = p;
		float bestDist = float.MaxValue;
		foreach (Box box in boxes) {
			if (box.group != group) {
				continue;
			}
			float x = Math.Clamp(p.x, box.xMin, box.xMax);
			float y = Math.Clamp(p.y, box.yMin, box.yMax);
			float d = (x - p.x) * (x - p.x) + (y - p.y) * (y - p.y);
			if (d < bestDist) {
				bestDist = d;
				best = new Vector2(x, y);
			}
		}
		return best;
	}

	// Shortest route over the crossing points between boxes: node 0 is from, node 1 is end, the
	// rest are the middles of the places where two boxes of the group meet. Two nodes are joined
	// when they lie in a common box, since a box is convex.
	static List<Vector2> FindCorners(Vector2 from, Vector2 end, int group) {
		List<Vector2> points = new List<Vector2>();
		List<List<Box>> inside = new List<List<Box>>();
		points.Add(from);
		inside.Add(BoxesHolding(from, group));
		points.Add(end);
		inside.Add(BoxesHolding(end, group));
		for (int i = 0; i < boxes.Count; i++) {
			for (int j = i + 1; j < boxes.Count; j++) {
				Box a = boxes[i];
				Box b = boxes[j];
				if (a.group != group || b.group != group || !a.Touches(b)) {
					continue;
				}
				float x = (Math.Max(a.xMin, b.xMin) + Math.Min(a.xMax, b.xMax)) / 2;
				float y = (Math.Max(a.yMin, b.yMin) + Math.Min(a.yMax, b.yMax)) / 2;
				points.Add(new Vector2(x, y));
				inside.Add(new List<Box> { a, b });
			}
		}

		int n = points.Count;
		float[] dist = new float[n];
		int[] previous = new int[n];
		bool[] done = new bool[n];
		for (int i = 0; i < n; i++) {
			dist[i] = float.MaxValue;
			previous[i] = -1;
		}
		dist[0] = 0;
		while (true) {
			int current = -1;
			for (int i = 0; i < n; i++) {
				if (!done[i] && dist[i] < float.MaxValue && (current < 0 || dist[i] < dist[current])) {
					current = i;
				}
			}
			if (current < 0) {
				return null;
			}
			if (current == 1) {
				break;
			}
			done[current] = true;
			for (int i = 0; i < n; i++) {
				if (done[i] || !ShareBox(inside[current], inside[i])) {
					continue;
				}
				float d = dist[current] + Distance(points[current], points[i]);
				if (d < dist[i]) {
					dist[i] = d;
					previous[i] = current;
				}
			}
		}

		List<Vector2> route = new List<Vector2>();
		for (int i = 1; i >= 0; i = previous[i]) {
			route.Insert(0, points[i]);
		}
		return route;
	}

	// Keeps only the corners needed: from each kept point, go straight to the farthest later point
	// that a segment inside the area reaches.
	static List<Vector2> Smooth(List<Vector2> route) {
		List<Vector2> path = new List<Vector2>();
		path.Add(route[0]);
		int i = 0;
		while (i < route.Count - 1) {
			int j = route.Count - 1;
			while (j > i + 1 && !SegmentInside(route[i], route[j])) {
				j--;
			}
			path.Add(route[j]);
			i = j;
		}
		return path;
	}

	// True when the whole segment a-b lies in the union of the boxes: the pieces of it inside each
	// box, as parts of 0..1 along it, must cover 0..1 without a gap.
	static bool SegmentInside(Vector2 a, Vector2 b) {
		List<float[]> pieces = new List<float[]>();
		foreach (Box box in boxes) {
			float t0, t1;
			if (Clip(box, a, b, out t0, out t1)) {
				pieces.Add(new float[] { t0, t1 });
			}
		}
		pieces.Sort((p, q) => p[0].CompareTo(q[0]));
		float reached = 0;
		foreach (float[] piece in pieces) {
			if (piece[0] > reached + 0.00001f) {
				return false;
			}
			reached = Math.Max(reached, piece[1]);
		}
		return pieces.Count > 0 && reached >= 1 - 0.00001f;
	}

	// The part of segment a-b (as 0..1 along it) inside the box, by cutting it at each edge.
	static bool Clip(Box box, Vector2 a, Vector2 b, out float t0, out float t1) {
		t0 = 0;
		t1 = 1;
		float dx = b.x - a.x;
		float dy = b.y - a.y;
		return Cut(-dx, a.x - (box.xMin - Eps), ref t0, ref t1)
			&& Cut(dx, (box.xMax + Eps) - a.x, ref t0, ref t1)
			&& Cut(-dy, a.y - (box.yMin - Eps), ref t0, ref t1)
			&& Cut(dy, (box.yMax + Eps) - a.y, ref t0, ref t1);
	}

	// One edge: the segment stays on the inner side while p * t <= q.
	static bool Cut(float p, float q, ref float t0, ref float t1) {
		if (p == 0) {
			return q >= 0;
		}
		float t = q / p;
		if (p < 0) {
			if (t > t1) {
				return false;
			}
			t0 = Math.Max(t0, t);
		} else {
			if (t < t0) {
				return false;
			}
			t1 = Math.Min(t1, t);
		}
		return true;
	}

	static List<Box> BoxesHolding(Vector2 p, int group) {
		List<Box> list = new List<Box>();
		foreach (Box box in boxes) {
			if (box.group == group && box.Contains(p.x, p.y)) {
				list.Add(box);
			}
		}
		return list;
	}

	static bool ShareBox(List<Box> a, List<Box> b) {
		foreach (Box box in a) {
			if (b.Contains(box)) {
				return true;
			}
		}
		return false;
	}

	static float Distance(Vector2 a, Vector2 b) {
		float dx = b.x - a.x;
		float dy = b.y - a.y;
		return MathF.Sqrt(dx * dx + dy * dy);
	}
}
