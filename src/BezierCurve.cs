/*
 * Draws one segment of a chain of up to eight cubic Bezier curves with a LineRenderer, and
 * recomputes it every frame. While BezierManager's curBezierIndex equals this segment's
 * BezierIndex, Update does three things: it snaps the segment's start to the previous segment's
 * end, drags the far endpoint to the mouse sphere, and places the handles mark2 and mark3. While
 * the next segment is being drawn, it only re-aims mark3 so the shared joint stays smooth. The
 * curve is then rebuilt from mark1, the handle offsets and mark4, and sampled at 101 points. It is
 * shown only when showBezier is set and the drawing has reached this segment.
 */
using UnityEngine;

public class BezierCurve : MonoBehaviour {
	/// <summary>
	/// Filled in Start from bezierLine; Update writes 101 positions into it each frame.
	/// </summary>
	LineRenderer BezierRenderer;
	/// <summary>
	/// mark1 and mark4 are the endpoints handed to BezierGen, and this script reads them but never
	/// moves them; mark2 and mark3 are the handles it places.
	/// </summary>
	public GameObject mark1;
	public GameObject mark2;
	public GameObject mark3;
	public GameObject mark4;
	public GameObject bezierLine;
	BezierGen myBezierGen;

	/// <summary>
	/// Which segment, 1 to 8, this instance draws. The default -1 falls to the switch's default
	/// case, so no handle ever moves. The line still shows when showBezier is set, because -1 never
	/// exceeds curBezierIndex.
	/// </summary>
	public int BezierIndex = -1;
	
	/// <summary>
	/// Distance in world units from an endpoint to its handle. Each handle direction is normalized
	/// first, so a handle sits exactly this far away unless its direction is a zero vector.
	/// </summary>
	float tangentSize = 2;
	// Use this for initialization
	void Start () {
		BezierRenderer = bezierLine.GetComponent<LineRenderer> ();
		// 101 points match the loop in Update, which samples t from 0 to 1 in steps of 0.01.
		// Changing one without the other puts SetPosition indices out of range or leaves extra
		// points unset.
		BezierRenderer.positionCount = 101;
	}
	
	// Update is called once per frame
	void Update () {

		// Each case handles its segment in two states: being drawn (curBezierIndex equals
		// BezierIndex) or just finished (curBezierIndex is one higher). In any other state the
		// handles keep their last positions, so a segment freezes once drawing moves two segments
		// past it.
		switch (BezierIndex) {
		case 1:
			if(BezierManager.Instance.curBezierIndex==1){
				// The first segment has no predecessor, so only its end follows the mouse. Both
				// handles lie on the straight chord between the endpoints, which makes the curve a
				// straight line.
				BezierManager.Instance.BezierObj1_4.transform.position = BezierManager.Instance.mouseSphereObj.transform.position;

				Vector3 mark2_Normalized = BezierManager.Instance.BezierObj1_4.transform.position - BezierManager.Instance.BezierObj1_1.transform.position;
				Vector3 mark3_Normalized = BezierManager.Instance.BezierObj1_1.transform.position - BezierManager.Instance.BezierObj1_4.transform.position;

				mark2_Normalized.Normalize();
				mark3_Normalized.Normalize();
				// Example: with 1_1 at (0,0,0) and 1_4 at (4,0,0), mark2 goes to (2,0,0) and mark3
				// also to (2,0,0), since tangentSize is 2.
				mark2.transform.position = BezierManager.Instance.BezierObj1_1.transform.position + mark2_Normalized * tangentSize;
				mark3.transform.position = BezierManager.Instance.BezierObj1_4.transform.position + mark3_Normalized * tangentSize;
			}else if(BezierManager.Instance.curBezierIndex==2){
				// Let u point from the joint back to 1_1 and v from the joint toward 2_4. This
				// segment's end handle is aimed along u − v, while segment 2 aims its start handle
				// along v − u, exactly opposite. The two handles are therefore collinear through
				// the joint and the curve turns smoothly there.
				Vector3 mark2_Normalized = BezierManager.Instance.BezierObj1_1.transform.position - BezierManager.Instance.BezierObj1_4.transform.position;
				Vector3 mark3_Normalized = BezierManager.Instance.BezierObj2_4.transform.position - BezierManager.Instance.BezierObj2_1.transform.position;

				mark2_Normalized.Normalize();
				mark3_Normalized.Normalize();
				
				// Example: u = (−1,0,0) and v = (0,1,0) give u − v = (−1,−1,0), normalized to
				// about (−0.71,−0.71,0). With tangentSize 2 this handle sits at the joint plus
				// (−1.41,−1.41,0), and segment 2's at the joint plus (1.41,1.41,0). If u equals v,
				// Unity's Normalize yields a zero vector and the handle falls onto the joint.
				Vector3 mark3_temp = mark2_Normalized - mark3_Normalized;
				mark3_temp.Normalize();
				mark3.transform.position = BezierManager.Instance.BezierObj1_4.transform.position + mark3_temp * tangentSize;
			}
			break;
		case 2:
			if(BezierManager.Instance.curBezierIndex==2){
				// The start is snapped to the previous segment's end before any direction is
				// computed, so the joint vectors below use this frame's positions; the end follows
				// the mouse.
				BezierManager.Instance.BezierObj2_1.transform.position = BezierManager.Instance.BezierObj1_4.transform.position;
				BezierManager.Instance.BezierObj2_4.transform.position = BezierManager.Instance.mouseSphereObj.transform.position;
				
				Vector3 mark2_Normalized = BezierManager.Instance.BezierObj1_1.transform.position - BezierManager.Instance.BezierObj1_4.transform.position;
				mark2_Normalized.Normalize();
				Vector3 mark3_Normalized = BezierManager.Instance.BezierObj2_4.transform.position - BezierManager.Instance.BezierObj2_1.transform.position;
				mark3_Normalized.Normalize();
				
				// The start handle mirrors the previous segment's end handle, keeping the joint
				// smooth. The end handle points back along this segment's chord, since no later
				// segment has been placed yet.
				Vector3 mark2_temp = mark3_Normalized - mark2_Normalized;
				mark2_temp.Normalize ();
				
				Vector3 mark3_temp = BezierManager.Instance.BezierObj2_1.transform.position - BezierManager.Instance.BezierObj2_4.transform.position;
				mark3_temp.Normalize ();
				
				mark2.transform.position = BezierManager.Instance.BezierObj2_1.transform.position + mark2_temp * tangentSize;
				mark3.transform.position = BezierManager.Instance.BezierObj2_4.transform.position + mark3_temp * tangentSize;
			}else if(BezierManager.Instance.curBezierIndex==3){
				// Same rule as case 1's second branch, one segment later: only mark3 is re-aimed,
				// against segment 3's direction.
				Vector3 mark2_Normalized = BezierManager.Instance.BezierObj2_1.transform.position - BezierManager.Instance.BezierObj2_4.transform.position;
				mark2_Normalized.Normalize();
				Vector3 mark3_Normalized = BezierManager.Instance.BezierObj3_4.transform.position - BezierManager.Instance.BezierObj3_1.transform.position;
				mark3_Normalized.Normalize();
				
				Vector3 mark3_temp = mark2_Normalized - mark3_Normalized;
				mark3_temp.Normalize();
				mark3.transform.position = BezierManager.Instance.BezierObj2_4.transform.position + mark3_temp * tangentSize;
			}
			break;
		// Cases 3 to 7 repeat case 2 with every object index shifted by one, so a change to the
		// handle rule has to be made in each of them.
		case 3:
			if(BezierManager.Instance.curBezierIndex==3){
				BezierManager.Instance.BezierObj3_1.transform.position = BezierManager.Instance.BezierObj2_4.transform.position;
				BezierManager.Instance.BezierObj3_4.transform.position = BezierManager.Instance.mouseSphereObj.transform.position;

				Vector3 mark2_Normalized = BezierManager.Instance.BezierObj2_1.transform.position - BezierManager.Instance.BezierObj2_4.transform.position;
				mark2_Normalized.Normalize();
				Vector3 mark3_Normalized = BezierManager.Instance.BezierObj3_4.transform.position - BezierManager.Instance.BezierObj3_1.transform.position;
				mark3_Normalized.Normalize();
				
				Vector3 mark2_temp = mark3_Normalized - mark2_Normalized;
				mark2_temp.Normalize ();
				
				Vector3 mark3_temp = BezierManager.Instance.BezierObj3_1.transform.position - BezierManager.Instance.BezierObj3_4.transform.position;
				mark3_temp.Normalize ();
				
				mark2.transform.position = BezierManager.Instance.BezierObj3_1.transform.position + mark2_temp * tangentSize;
				mark3.transform.position = BezierManager.Instance.BezierObj3_4.transform.position + mark3_temp * tangentSize;
			}else if(BezierManager.Instance.curBezierIndex==4){
				Vector3 mark2_Normalized = BezierManager.Instance.BezierObj3_1.transform.position - BezierManager.Instance.BezierObj3_4.transform.position;
				mark2_Normalized.Normalize();
				Vector3 mark3_Normalized = BezierManager.Instance.BezierObj4_4.transform.position - BezierManager.Instance.BezierObj4_1.transform.position;
				mark3_Normalized.Normalize();
				
				Vector3 mark3_temp = mark2_Normalized - mark3_Normalized;
				mark3_temp.Normalize();
				mark3.transform.position = BezierManager.Instance.BezierObj3_4.transform.position + mark3_temp * tangentSize;
			}
			break;
		case 4:
			if(BezierManager.Instance.curBezierIndex==4){
				BezierManager.Instance.BezierObj4_1.transform.position = BezierManager.Instance.BezierObj3_4.transform.position;
				BezierManager.Instance.BezierObj4_4.transform.position = BezierManager.Instance.mouseSphereObj.transform.position;
				
				Vector3 mark2_Normalized = BezierManager.Instance.BezierObj3_1.transform.position - BezierManager.Instance.BezierObj3_4.transform.position;
				mark2_Normalized.Normalize();
				Vector3 mark3_Normalized = BezierManager.Instance.BezierObj4_4.transform.position - BezierManager.Instance.BezierObj4_1.transform.position;
				mark3_Normalized.Normalize();
				
				Vector3 mark2_temp = mark3_Normalized - mark2_Normalized;
				mark2_temp.Normalize ();
				
				Vector3 mark3_temp = BezierManager.Instance.BezierObj4_1.transform.position - BezierManager.Instance.BezierObj4_4.transform.position;
				mark3_temp.Normalize ();
				
				mark2.transform.position = BezierManager.Instance.BezierObj4_1.transform.position + mark2_temp * tangentSize;
				mark3.transform.position = BezierManager.Instance.BezierObj4_4.transform.position + mark3_temp * tangentSize;
			}else if(BezierManager.Instance.curBezierIndex==5){
				Vector3 mark2_Normalized = BezierManager.Instance.BezierObj4_1.transform.position - BezierManager.Instance.BezierObj4_4.transform.position;
				mark2_Normalized.Normalize();
				Vector3 mark3_Normalized = BezierManager.Instance.BezierObj5_4.transform.position - BezierManager.Instance.BezierObj5_1.transform.position;
				mark3_Normalized.Normalize();
				
				Vector3 mark3_temp = mark2_Normalized - mark3_Normalized;
				mark3_temp.Normalize();
				mark3.transform.position = BezierManager.Instance.BezierObj4_4.transform.position + mark3_temp * tangentSize;
			}
			break;
		case 5:
			if(BezierManager.Instance.curBezierIndex==5){
				BezierManager.Instance.BezierObj5_1.transform.position = BezierManager.Instance.BezierObj4_4.transform.position;
				BezierManager.Instance.BezierObj5_4.transform.position = BezierManager.Instance.mouseSphereObj.transform.position;
				
				Vector3 mark2_Normalized = BezierManager.Instance.BezierObj4_1.transform.position - BezierManager.Instance.BezierObj4_4.transform.position;
				mark2_Normalized.Normalize();
				Vector3 mark3_Normalized = BezierManager.Instance.BezierObj5_4.transform.position - BezierManager.Instance.BezierObj5_1.transform.position;
				mark3_Normalized.Normalize();
				
				Vector3 mark2_temp = mark3_Normalized - mark2_Normalized;
				mark2_temp.Normalize ();
				
				Vector3 mark3_temp = BezierManager.Instance.BezierObj5_1.transform.position - BezierManager.Instance.BezierObj5_4.transform.position;
				mark3_temp.Normalize ();
				
				mark2.transform.position = BezierManager.Instance.BezierObj5_1.transform.position + mark2_temp * tangentSize;
				mark3.transform.position = BezierManager.Instance.BezierObj5_4.transform.position + mark3_temp * tangentSize;
			}else if(BezierManager.Instance.curBezierIndex==6){
				Vector3 mark2_Normalized = BezierManager.Instance.BezierObj5_1.transform.position - BezierManager.Instance.BezierObj5_4.transform.position;
				mark2_Normalized.Normalize();
				Vector3 mark3_Normalized = BezierManager.Instance.BezierObj6_4.transform.position - BezierManager.Instance.BezierObj6_1.transform.position;
				mark3_Normalized.Normalize();
				
				Vector3 mark3_temp = mark2_Normalized - mark3_Normalized;
				mark3_temp.Normalize();
				mark3.transform.position = BezierManager.Instance.BezierObj5_4.transform.position + mark3_temp * tangentSize;
			}
			break;
		case 6:
			if(BezierManager.Instance.curBezierIndex==6){
				BezierManager.Instance.BezierObj6_1.transform.position = BezierManager.Instance.BezierObj5_4.transform.position;
				BezierManager.Instance.BezierObj6_4.transform.position = BezierManager.Instance.mouseSphereObj.transform.position;
				
				Vector3 mark2_Normalized = BezierManager.Instance.BezierObj5_1.transform.position - BezierManager.Instance.BezierObj5_4.transform.position;
				mark2_Normalized.Normalize();
				Vector3 mark3_Normalized = BezierManager.Instance.BezierObj6_4.transform.position - BezierManager.Instance.BezierObj6_1.transform.position;
				mark3_Normalized.Normalize();
				
				Vector3 mark2_temp = mark3_Normalized - mark2_Normalized;
				mark2_temp.Normalize ();
				
				Vector3 mark3_temp = BezierManager.Instance.BezierObj6_1.transform.position - BezierManager.Instance.BezierObj6_4.transform.position;
				mark3_temp.Normalize ();
				
				mark2.transform.position = BezierManager.Instance.BezierObj6_1.transform.position + mark2_temp * tangentSize;
				mark3.transform.position = BezierManager.Instance.BezierObj6_4.transform.position + mark3_temp * tangentSize;
			}else if(BezierManager.Instance.curBezierIndex==7){
				Vector3 mark2_Normalized = BezierManager.Instance.BezierObj6_1.transform.position - BezierManager.Instance.BezierObj6_4.transform.position;
				mark2_Normalized.Normalize();
				Vector3 mark3_Normalized = BezierManager.Instance.BezierObj7_4.transform.position - BezierManager.Instance.BezierObj7_1.transform.position;
				mark3_Normalized.Normalize();
				
				Vector3 mark3_temp = mark2_Normalized - mark3_Normalized;
				mark3_temp.Normalize();
				mark3.transform.position = BezierManager.Instance.BezierObj6_4.transform.position + mark3_temp * tangentSize;
			}
			break;
		case 7:
			if(BezierManager.Instance.curBezierIndex==7){
				BezierManager.Instance.BezierObj7_1.transform.position = BezierManager.Instance.BezierObj6_4.transform.position;
				BezierManager.Instance.BezierObj7_4.transform.position = BezierManager.Instance.mouseSphereObj.transform.position;
				
				Vector3 mark2_Normalized = BezierManager.Instance.BezierObj6_1.transform.position - BezierManager.Instance.BezierObj6_4.transform.position;
				mark2_Normalized.Normalize();
				Vector3 mark3_Normalized = BezierManager.Instance.BezierObj7_4.transform.position - BezierManager.Instance.BezierObj7_1.transform.position;
				mark3_Normalized.Normalize();
				
				Vector3 mark2_temp = mark3_Normalized - mark2_Normalized;
				mark2_temp.Normalize ();
				
				Vector3 mark3_temp = BezierManager.Instance.BezierObj7_1.transform.position - BezierManager.Instance.BezierObj7_4.transform.position;
				mark3_temp.Normalize ();
				
				mark2.transform.position = BezierManager.Instance.BezierObj7_1.transform.position + mark2_temp * tangentSize;
				mark3.transform.position = BezierManager.Instance.BezierObj7_4.transform.position + mark3_temp * tangentSize;
			}else if(BezierManager.Instance.curBezierIndex==8){
				Vector3 mark2_Normalized = BezierManager.Instance.BezierObj7_1.transform.position - BezierManager.Instance.BezierObj7_4.transform.position;
				mark2_Normalized.Normalize();
				Vector3 mark3_Normalized = BezierManager.Instance.BezierObj8_4.transform.position - BezierManager.Instance.BezierObj8_1.transform.position;
				mark3_Normalized.Normalize();
				
				Vector3 mark3_temp = mark2_Normalized - mark3_Normalized;
				mark3_temp.Normalize();
				mark3.transform.position = BezierManager.Instance.BezierObj7_4.transform.position + mark3_temp * tangentSize;
			}
			break;
		case 8:
			// The last segment has no second branch, because BezierManager holds objects for only
			// eight segments. Its handles stop updating once curBezierIndex leaves 8.
			if(BezierManager.Instance.curBezierIndex==8){
				BezierManager.Instance.BezierObj8_1.transform.position = BezierManager.Instance.BezierObj7_4.transform.position;
				BezierManager.Instance.BezierObj8_4.transform.position = BezierManager.Instance.mouseSphereObj.transform.position;
				
				Vector3 mark2_Normalized = BezierManager.Instance.BezierObj7_1.transform.position - BezierManager.Instance.BezierObj7_4.transform.position;
				mark2_Normalized.Normalize();
				Vector3 mark3_Normalized = BezierManager.Instance.BezierObj8_4.transform.position - BezierManager.Instance.BezierObj8_1.transform.position;
				mark3_Normalized.Normalize();
				
				Vector3 mark2_temp = mark3_Normalized - mark2_Normalized;
				mark2_temp.Normalize ();
				
				Vector3 mark3_temp = BezierManager.Instance.BezierObj8_1.transform.position - BezierManager.Instance.BezierObj8_4.transform.position;
				mark3_temp.Normalize ();
				
				mark2.transform.position = BezierManager.Instance.BezierObj8_1.transform.position + mark2_temp * tangentSize;
				mark3.transform.position = BezierManager.Instance.BezierObj8_4.transform.position + mark3_temp * tangentSize;
			}
			break;
		default:
			break;
		}

		// Handles go to BezierGen as offsets from their own endpoints, using only x and y with z
		// forced to 0, while the endpoints keep their full 3D positions.
		float m2distY = mark2.transform.position.y - mark1.transform.position.y;
		float m2distX = mark2.transform.position.x - mark1.transform.position.x;
		float m3distY = mark3.transform.position.y - mark4.transform.position.y;
		float m3distX = mark3.transform.position.x - mark4.transform.position.x;

		// A new BezierGen is built every frame, so the sampled curve always reflects the current
		// marks.
		myBezierGen = new BezierGen (
			mark1.transform.position,
			new Vector3 (m2distX, m2distY, 0),
			new Vector3 (m3distX, m3distY, 0),
			mark4.transform.position);

		for (int i=0; i<=100; i++) {
			// i * 0.01 is computed as a double and then cast, giving t = 0, 0.01, … up to t = 1 at
			// i = 100, the 101st point.
			Vector3 pointPos = myBezierGen.GetPointAtTime ((float)(i * 0.01));
			BezierRenderer.SetPosition (i, pointPos);
		}

		// A segment shows only once the drawing has reached it. With curBezierIndex 3, segments 1
		// to 3 are visible and 4 to 8 stay hidden; all of them hide when showBezier is false.
		bezierLine.SetActive (BezierManager.Instance.showBezier && BezierIndex <= BezierManager.Instance.curBezierIndex);
	}
}
