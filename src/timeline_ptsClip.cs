/*
 * Builds a keyframe animation for one element named inside: it rises while shrinking slightly,
 * holds, fades out, and then raises a destroy event. getFile overrides the base hook and writes
 * the inherited frames and instructions fields. Each inner array of frames lists the element
 * entries for one frame. Empty inner arrays carry no entries.
 */
using UnityEngine;

public class timeline_ptsClip:Timeline
{
	public   timeline_ptsClip ()
	{
	}

	protected override  void getFile ()
	{
		// The first eleven entries move y from 6 up to 46.5 and then back down to 39. Over the
		// same entries the uniform scale eases from 1.2771 to 1, and only the first entry gives
		// rotation and color. Twenty empty entries follow. The next eleven entries pass only a
		// color, with alpha falling by about 0.082 to 0.086 per frame, from 0.918 to 0.082. The
		// last entry restates position (0, 39), zero rotation, unit scale and alpha 0.
		frames=new FrameInTransform[][]{
				new FrameInTransform[]{ new FrameInTransform ("inside", new Vector3 (0, 6, 0)
						, new Vector3 (0, 0, 0), new Vector3 (1.2771f, 1.2771f, 1), new Color (1, 1, 1, 1)) },
				new FrameInTransform[]{ new FrameInTransform ("inside", new Vector3 (0, 23.1f, 0)
						, null, new Vector3 (1.1704f, 1.1704f, 1), null) },
				new FrameInTransform[]{ new FrameInTransform ("inside", new Vector3 (0, 32.5f, 0)
						, null, new Vector3 (1.1117f, 1.1117f, 1), null) },
				new FrameInTransform[]{ new FrameInTransform ("inside", new Vector3 (0, 38.4f, 0)
						, null, new Vector3 (1.0749f, 1.0749f, 1), null) },
				new FrameInTransform[]{ new FrameInTransform ("inside", new Vector3 (0, 42.25f, 0)
						, null, new Vector3 (1.0509f, 1.0509f, 1), null) },
				new FrameInTransform[]{ new FrameInTransform ("inside", new Vector3 (0, 44.8f, 0)
						, null, new Vector3 (1.035f, 1.035f, 1), null) },
				new FrameInTransform[]{ new FrameInTransform ("inside", new Vector3 (0, 46.5f, 0)
						, null, new Vector3 (1.0243f, 1.0243f, 1), null) },
				new FrameInTransform[]{ new FrameInTransform ("inside", new Vector3 (0, 45.9f, 0)
						, null, new Vector3 (1.0226f, 1.0226f, 1), null) },
				new FrameInTransform[]{ new FrameInTransform ("inside", new Vector3 (0, 44.7f, 0)
						, null, new Vector3 (1.0185f, 1.0185f, 1), null) },
				new FrameInTransform[]{ new FrameInTransform ("inside", new Vector3 (0, 42.75f, 0)
						, null, new Vector3 (1.0121f, 1.0121f, 1), null) },
				new FrameInTransform[]{ new FrameInTransform ("inside", new Vector3 (0, 39f, 0)
						, null, new Vector3 (1, 1, 1), null) },
				new FrameInTransform[]{ },
				new FrameInTransform[]{ },
				new FrameInTransform[]{ },
				new FrameInTransform[]{ },
				new FrameInTransform[]{ },
				new FrameInTransform[]{ },
				new FrameInTransform[]{ },
				new FrameInTransform[]{ },
				new FrameInTransform[]{ },
				new FrameInTransform[]{ },
				new FrameInTransform[]{ },
				new FrameInTransform[]{ },
				new FrameInTransform[]{ },
				new FrameInTransform[]{ },
				new FrameInTransform[]{ },
				new FrameInTransform[]{ },
				new FrameInTransform[]{ },
				new FrameInTransform[]{ },
				new FrameInTransform[]{ },

				new FrameInTransform[]{ new FrameInTransform ("inside", null, null, null, new Color (1, 1, 1, 0.918f)) },
				new FrameInTransform[]{ new FrameInTransform ("inside", null, null, null, new Color (1, 1, 1, 0.832f)) },
				new FrameInTransform[]{ new FrameInTransform ("inside", null, null, null, new Color (1, 1, 1, 0.75f)) },
				new FrameInTransform[]{ new FrameInTransform ("inside", null, null, null, new Color (1, 1, 1, 0.668f)) },
				new FrameInTransform[]{ new FrameInTransform ("inside", null, null, null, new Color (1, 1, 1, 0.582f)) },
				new FrameInTransform[]{ new FrameInTransform ("inside", null, null, null, new Color (1, 1, 1, 0.5f)) },
				new FrameInTransform[]{ new FrameInTransform ("inside", null, null, null, new Color (1, 1, 1, 0.418f)) },
				new FrameInTransform[]{ new FrameInTransform ("inside", null, null, null, new Color (1, 1, 1, 0.332f)) },
				new FrameInTransform[]{ new FrameInTransform ("inside", null, null, null, new Color (1, 1, 1, 0.25f)) },
				new FrameInTransform[]{ new FrameInTransform ("inside", null, null, null, new Color (1, 1, 1, 0.168f)) },
				new FrameInTransform[]{ new FrameInTransform ("inside", null, null, null, new Color (1, 1, 1, 0.082f)) },
                new FrameInTransform[]{ new FrameInTransform("inside", new Vector3 (0,39, 0), new Vector3(0,0,0), new Vector3 (1,1,1), new Color (1, 1, 1, 0f)) },
			};
		// All 42 slots start null, and only one of them is set below.
		instructions=new Instruction[42];
		// Index 41 is the last slot of the array. It holds the destroy event, which is the only
		// instruction in this timeline.
		instructions[41]=new Instruction("event","destroy");
	}
}
