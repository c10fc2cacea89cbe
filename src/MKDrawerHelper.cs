/*
 * Static rectangle math for laying out GUI rows. It splits a rect into equal columns or rows,
 * divides it into a label part (40% of the width) and a value part, and indents it by fixed tab
 * sizes.
 */
using UnityEngine;
public class MKDrawerHelper {
	public const int TAB_X = 35;
	public const int TAB_Y = 20;
	public const int PROPERTY_HEIGHT = 16;
	public const float WIDTH_LABEL_KOF = 0.4f;

	/// <summary>
	/// aPartId is zero-based. For example, width 300 split into 3 parts gives part 1 at x+100 with
	/// width 100. Ids at or above aPartCount land outside the source rect.
	/// </summary>
	public static Rect getPartXRect(int aPartId, int aPartCount, Rect aRectSource) {
		return new Rect(aRectSource.x + (aRectSource.width/aPartCount*aPartId), aRectSource.y, aRectSource.width/aPartCount, aRectSource.height);
	}
	public static Rect getPartYRect(int aPartId, int aPartCount, Rect aRectSource) {
		return new Rect(aRectSource.x, aRectSource.y + (aRectSource.height/aPartCount*aPartId), aRectSource.width, aRectSource.height/aPartCount);
	}
	public static Rect getLabelRect(Rect aRectSource) {
		return new Rect(aRectSource.x, aRectSource.y, aRectSource.width*WIDTH_LABEL_KOF, aRectSource.height);
	}
	public static Rect getValueRect(Rect aRectSource) {
		// Starts where getLabelRect ends, so the two together cover the source. Width 200 gives a
		// label of 80 and a value of 120 starting at x+80.
		return new Rect(aRectSource.x + (aRectSource.width*WIDTH_LABEL_KOF), aRectSource.y, aRectSource.width*(1 - WIDTH_LABEL_KOF), aRectSource.height);
	}
	/// <summary>
	/// The X indent also shrinks the width, so the right edge stays put. The Y indent moves the
	/// rect down and keeps its height.
	/// </summary>
	public static Rect tabRect(Rect aRectSource, bool aTabX, bool aTabY) {
		Rect lNewResult = new Rect(aRectSource);
		if(aTabX) {
			lNewResult.x += TAB_X;
			lNewResult.width -= TAB_X;
		}
		if(aTabY) {
			lNewResult.y += TAB_Y;
		}
		return lNewResult;
	}
}
