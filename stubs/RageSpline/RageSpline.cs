// Stand-in for the spline kit's RageSpline: a Bezier curve through control points with handles, giving positions by point, by 0..1 and nearest to a point; physics material and texture settings are stored.
using System.Collections.Generic;
using UnityEngine;

public class RageSpline : MonoBehaviour
{
	// Handles are relative to their point.
	struct ControlPoint
	{
		public Vector3 position;
		public Vector3 inCtrl;
		public Vector3 outCtrl;
	}

	public PhysicMaterial physicsMaterial;
	// How finely RefreshMesh samples each segment for the edge.
	public int edgeSamplesPerSegment = 32;

	List<ControlPoint> mPoints = new List<ControlPoint>();
	// The curve sampled evenly in its parameter (local space); null after the points changed.
	Vector3[] mEdge;
	float mTextureAngleDeg;
	float mTextureScaleInv = 1f;
	Vector2 mTextureOffset;

	protected virtual void Awake()
	{
		if (GetComponent<Renderer>() == null) gameObject.AddComponent<Renderer>();
	}

	// Inserts a point at index; its in-handle mirrors the out-handle.
	public void AddPoint(int index, Vector3 position, Vector3 outCtrl)
	{
		AddPoint(index, position, -outCtrl, outCtrl);
	}

	public void AddPoint(int index, Vector3 position, Vector3 inCtrl, Vector3 outCtrl)
	{
		mPoints.Insert(index, new ControlPoint { position = position, inCtrl = inCtrl, outCtrl = outCtrl });
		mEdge = null;
	}

	public void ClearPoints()
	{
		mPoints.Clear();
		mEdge = null;
	}

	public int GetPointCount()
	{
		return mPoints.Count;
	}

	// The local position of the point at index.
	public Vector3 GetPosition(int index)
	{
		return mPoints[index].position;
	}

	// The local position at t (0: first point, 1: last point); segment i covers an even share of t.
	public Vector3 GetPosition(float t)
	{
		int n = mPoints.Count;
		if (n == 0) return Vector3.zero;
		if (n == 1) return mPoints[0].position;
		float f = Mathf.Clamp01(t) * (n - 1);
		int i = Mathf.Min((int)f, n - 2);
		ControlPoint a = mPoints[i];
		ControlPoint b = mPoints[i + 1];
		float u = f - i;
		float v = 1f - u;
		return a.position * (v * v * v) + (a.position + a.outCtrl) * (3f * v * v * u)
			+ (b.position + b.inCtrl) * (3f * v * u * u) + b.position * (u * u * u);
	}

	// The point of the curve nearest to worldPos, in world space: the nearest edge sample, refined
	// between its neighbours. Without points it is the spline's own position.
	public Vector3 GetNearestPositionWorldSpace(Vector3 worldPos)
	{
		if (mPoints.Count == 0) return transform.position;
		Vector3 local = transform.InverseTransformPoint(worldPos);
		Vector3[] edge = GetEdge();
		int best = 0;
		for (int i = 1; i < edge.Length; i++)
		{
			if ((edge[i] - local).sqrMagnitude < (edge[best] - local).sqrMagnitude) best = i;
		}
		if (edge.Length == 1) return transform.TransformPoint(edge[0]);
		float step = 1f / (edge.Length - 1);
		float lo = Mathf.Max(0f, (best - 1) * step);
		float hi = Mathf.Min(1f, (best + 1) * step);
		for (int k = 0; k < 30; k++)
		{
			float m1 = lo + (hi - lo) / 3f;
			float m2 = hi - (hi - lo) / 3f;
			if ((GetPosition(m1) - local).sqrMagnitude <= (GetPosition(m2) - local).sqrMagnitude) hi = m2;
			else lo = m1;
		}
		return transform.TransformPoint(GetPosition((lo + hi) * 0.5f));
	}

	public void SetPhysicsMaterial(PhysicMaterial material)
	{
		physicsMaterial = material;
	}

	public void SetTextureAngleDeg(float angle)
	{
		mTextureAngleDeg = angle;
	}

	public float GetTextureAngleDeg()
	{
		return mTextureAngleDeg;
	}

	public void SetTextureScaleInv(float scaleInv)
	{
		mTextureScaleInv = scaleInv;
	}

	public float GetTextureScaleInv()
	{
		return mTextureScaleInv;
	}

	public void SetTextureOffset(Vector2 offset)
	{
		mTextureOffset = offset;
	}

	public Vector2 GetTextureOffset()
	{
		return mTextureOffset;
	}

	// With no rendering, the mesh is the sampled edge; the physics part hands the physics material
	// to the object's collider.
	public void RefreshMesh(bool refreshFillTriangulation, bool refreshEdgeTriangulation, bool refreshPhysics)
	{
		mEdge = null;
		GetEdge();
		if (refreshPhysics)
		{
			Collider col = GetComponent<Collider>();
			if (col != null) col.material = physicsMaterial;
		}
	}

	Vector3[] GetEdge()
	{
		if (mEdge != null) return mEdge;
		int samples = Mathf.Max(1, mPoints.Count - 1) * Mathf.Max(1, edgeSamplesPerSegment);
		mEdge = new Vector3[samples + 1];
		for (int i = 0; i <= samples; i++) mEdge[i] = GetPosition((float)i / samples);
		return mEdge;
	}
}
