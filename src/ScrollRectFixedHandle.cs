/*
 * ScrollRect variant that sets the horizontal scrollbar's size to 0 after each of ScrollRect's own
 * LateUpdate and Rebuild passes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollRectFixedHandle : ScrollRect {

	protected override void LateUpdate()
	{
	    base.LateUpdate();

	    if (horizontalScrollbar)
	        horizontalScrollbar.size = 0.0f;
	}

	public override void Rebuild(CanvasUpdate executing)
	{
	    base.Rebuild(executing);

	    if (horizontalScrollbar)
	       horizontalScrollbar.size = 0.0f;
	}
}
