// Stand-in for the spline kit's RageSplineAsync: a RageSpline whose mesh refresh is a coroutine that gives the frame back before doing the work.
using System.Collections;

public class RageSplineAsync : RageSpline
{
	public new IEnumerator RefreshMesh(bool refreshFillTriangulation, bool refreshEdgeTriangulation, bool refreshPhysics)
	{
		yield return null;
		base.RefreshMesh(refreshFillTriangulation, refreshEdgeTriangulation, refreshPhysics);
	}
}
