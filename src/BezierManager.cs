/*
 * Scene-wide singleton holding the shared state that every BezierCurve reads each frame: the
 * mouse-following sphere, start and end objects for eight segments, and which segment is being
 * drawn.
 */
using UnityEngine;

public class BezierManager : SingletonComponent<BezierManager> {
	public GameObject mouseSphereObj;

	public GameObject BezierObj1_1;
	public GameObject BezierObj1_4;
	public GameObject BezierObj2_1;
	public GameObject BezierObj2_4;
	public GameObject BezierObj3_1;
	public GameObject BezierObj3_4;
	public GameObject BezierObj4_1;
	public GameObject BezierObj4_4;
	public GameObject BezierObj5_1;
	public GameObject BezierObj5_4;
	public GameObject BezierObj6_1;
	public GameObject BezierObj6_4;
	public GameObject BezierObj7_1;
	public GameObject BezierObj7_4;
	public GameObject BezierObj8_1;
	public GameObject BezierObj8_4;

	/// <summary>
	/// 1-based; segments with a higher BezierIndex stay hidden.
	/// </summary>
	public int curBezierIndex = 1;

	public bool needIncreaseBezierIndex;
	public bool showBezier;

	protected override void Awake(){
		base.Awake ();
	}
}
