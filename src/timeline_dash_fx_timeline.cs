/*
 * Fills the inherited frames and instructions fields with a six-frame animation of one element,
 * instance183, which slides from x 8.1 to the origin while growing to unit scale.
 */
using UnityEngine;

public class timeline_dash_fx_timeline:Timeline
{
	public timeline_dash_fx_timeline()
	{
	}

	protected override  void getFile ()
	{
		// Only the first entry sets rotation and color, and the later entries pass null for them.
		// The x steps shrink (8.1, 4, 1.5, 0.9, 0.7, 0), so the motion slows as it ends.
		frames=new FrameInTransform[][]{
				new FrameInTransform[]{ new FrameInTransform ("instance183", new Vector3 (8.1f, -0.1f, 0), new Vector3 (0f, 0f, 0), new Vector3 (0.0566f, 0.055f, 1), new Color (1f, 1f, 1f, 1)) },
				new FrameInTransform[]{ new FrameInTransform ("instance183", new Vector3 (4f, -0.1f, 0), null, new Vector3 (0.522f, 1.0002f, 1), null) },
				new FrameInTransform[]{ new FrameInTransform ("instance183", new Vector3 (1.5f, -0.15f, 0), null, new Vector3 (0.8013f, 1.5674f, 1), null) },
				new FrameInTransform[]{ new FrameInTransform ("instance183", new Vector3 (0.9f, 0.1f, 0), null, new Vector3 (0.8944f, 1.7564f, 1), null) },
				new FrameInTransform[]{ new FrameInTransform ("instance183", new Vector3 (0.7f, 0.1f, 0), null, new Vector3 (0.9208f, 1.5673f, 1), null) },
				new FrameInTransform[]{ new FrameInTransform ("instance183", new Vector3 (0, 0, 0), null, new Vector3 (1, 1, 1), null) },
			};
		// Six null instructions, one for each of the six frame entries.
		instructions=new Instruction[6];
	}
}
