// Stands in for the "2D NavMesh PathFinding" plug-in's NavMesh2D: the level's walkable area, one
// rectangle that the level registers, with point tests and paths over it.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class NavMesh2D {
	// Points this close to an edge count as inside, so points on the edges are walkable.
	const float Eps = 0.0001f;

	static bool hasArea;
	static Rect area;

	// Called by the level builder: the rectangle (world units) becomes the walkable area.
	public static void SetWalkableArea(Rect walkable) {
		area = walkable;
		hasArea = true;
	}

	public static bool SceneHasNavmesh() {
		return hasArea;
	}

	// z is ignored.
	public static bool IsPointInNavMesh(Vector3 point) {
		return hasArea && point.x >= area.x - Eps && point.x <= area.x + area.width + Eps
			&& point.y >= area.y - Eps && point.y <= area.y + area.height + Eps;
	}

	// The area is convex, so the path goes straight from start (or, when start lies off the area,
	// the nearest walkable point to it) to end. Null when end is off the area.
	public static List<Vector2> GetSmoothedPath(Vector2 start, Vector2 end) {
		if (!IsPointInNavMesh(end)) {
			return null;
		}
		Vector2 from = start;
		if (!IsPointInNavMesh(start)) {
			from = new Vector2(Math.Clamp(start.x, area.x, area.x + area.width), Math.Clamp(start.y, area.y, area.y + area.height));
		}
		return new List<Vector2> { from, end };
	}
}
