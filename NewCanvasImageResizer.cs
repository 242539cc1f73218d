/*
 * Resizes a RectTransform every frame so its width fits the summed pixel-adjusted widths of its
 * inner graphics plus padding.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class NewCanvasImageResizer : MonoBehaviour {

	public RectTransform rectTransform;
	public List<MaskableGraphic> innerGraphics;
	public Vector2 padding;

	private void UpdateSizes()
	{
		var width = 0.0f;
		var height = 0.0f;

		foreach (var mg in innerGraphics)
		{
			var adjustedRect = mg.GetPixelAdjustedRect();
			width += adjustedRect.width;
			height += adjustedRect.height;
		}

		// Update the size.
		var size = rectTransform.sizeDelta;
		// Only the x size changes, and y keeps its current value. For example, two 40-wide
		// graphics with padding.x 10 give 100.
		size.x = width + padding.x * 2;
		rectTransform.sizeDelta = size;
	}

	void Update () {
		UpdateSizes();
	}
}
