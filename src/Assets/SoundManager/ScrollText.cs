/*
 * Turns the first child Text of a panel into a marquee. Start caches the text's font size,
 * overflow modes and alignment, adds a ScrollRect and a RectMask2D, and then calls Rebuild.
 * Rebuild restores the cached settings and picks one scroll axis: horizontal when horizontal
 * overflow is allowed, otherwise vertical when vertical overflow is allowed. Text that is too long
 * is doubled with a gap, so a looping coroutine can scroll one copy away and jump back without a
 * visible seam. Text that fits gets best-fit sizing instead.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace GalleNo
{ 
	public class ScrollText : MonoBehaviour
	{
		public float speed = 10;
		private bool horizontal, vertical;
		private Vector2 panelSize = new Vector2();
		private int fontSize;

		private ScrollRect scrollRect;
		private Text text;
		private RectTransform rect;
		private HorizontalWrapMode horizontalWrap;
		private VerticalWrapMode verticalWrap;

		private TextAnchor textAnchor;
		private TextGenerationSettings setting;

		void Start()
		{
			RectTransform mainAreaRect = base.gameObject.GetComponent<RectTransform>();
			Transform textObj = base.transform.GetChild(0);
			text = textObj.GetComponent<Text>();
			rect = textObj.GetComponent<RectTransform>();

			fontSize = text.fontSize;
			horizontalWrap = text.horizontalOverflow;
			verticalWrap = text.verticalOverflow;
			textAnchor = text.alignment;

			panelSize.x = mainAreaRect.rect.width;
			panelSize.y = mainAreaRect.rect.height;

			setting = text.GetGenerationSettings(panelSize);
			setting.scaleFactor = 1;

			AddScrollRect();

			base.gameObject.AddComponent<RectMask2D>();

			Rebuild();
		}

		void AddScrollRect()
		{
			// A ScrollRect that is already cached is reused, so no second one is added.
			if (scrollRect == null)
			{
				scrollRect = base.gameObject.AddComponent<ScrollRect>();
			}

			// Unrestricted movement and no inertia leave the content position entirely to the
			// scroll coroutines.
			scrollRect.movementType = ScrollRect.MovementType.Unrestricted;
			scrollRect.inertia = false;
			scrollRect.content = rect;
		}

		public void Rebuild()
		{
			if (text == null) return;

			// Any running scroll loop is stopped before the content it measures is changed.
			StopAllCoroutines();

            // The cached modes are reduced to two values each, so the checks below only need to
            // test Overflow.
            text.horizontalOverflow = (horizontalWrap == HorizontalWrapMode.Overflow) ? HorizontalWrapMode.Overflow : HorizontalWrapMode.Wrap;
            text.verticalOverflow = (verticalWrap == VerticalWrapMode.Truncate) ? VerticalWrapMode.Truncate : VerticalWrapMode.Overflow;

			text.alignment = textAnchor;

			text.resizeTextForBestFit = false;
			text.resizeTextMaxSize = fontSize;
			// Best fit, when it is enabled below, can shrink the font to half its size; for
			// example, 30 can go down to 15.
			text.resizeTextMinSize = (int)(fontSize * 0.5f);
			text.fontSize = fontSize;

			horizontal = horizontalWrap == HorizontalWrapMode.Overflow;
			vertical = !horizontal && verticalWrap == VerticalWrapMode.Overflow;

			scrollRect.horizontal = horizontal;
			scrollRect.vertical = vertical;

			if (horizontal)
			{
				float textWidth = LayoutUtility.GetPreferredWidth(rect);
				// Text scrolls only when it is more than 1% wider than the panel; 500 px in a 400
				// px panel gives 1.25 and scrolls.
				if (textWidth > panelSize.x && textWidth / panelSize.x > 1.01f)
				{
					// Ten spaces are appended and then the whole string is doubled, giving two
					// gap-ended copies; left alignment keeps the first copy at the content's left
					// edge.
					text.text += "          ";
					text.text += text.text;
					TextAnchor anchor = GetLeftAlignment(textAnchor);
					setting.textAnchor = anchor;
					text.alignment = anchor;
					textWidth = LayoutUtility.GetPreferredWidth(rect);
					rect.sizeDelta = new Vector2(textWidth, panelSize.y);
					StartCoroutine(HorizontalScroll());
				}
				else
				{
					text.resizeTextForBestFit = true;
					// Text that fits or nearly fits matches the panel, and best fit shrinks it if
					// needed.
					rect.sizeDelta = panelSize;
				}
			}
			else if (vertical)
			{
				float textHeight = LayoutUtility.GetPreferredHeight(rect);
				if (textHeight > panelSize.y && textHeight / panelSize.y > 1.1f)
				{
					// The result is the text, two newlines, the text, and one newline, so the two
					// copies are one blank line apart.
					text.text += '\n';
					text.text += '\n' + text.text;
					TextAnchor anchor = GetTopAlignment(textAnchor);
					setting.textAnchor = anchor;
					text.alignment = anchor;
					textHeight = LayoutUtility.GetPreferredHeight(rect);
					rect.sizeDelta = new Vector2(panelSize.x-2, textHeight);
					StartCoroutine(VerticalScroll());
				}
				else
				{
					text.resizeTextForBestFit = true;
					rect.sizeDelta = panelSize + new Vector2(-2, 0);
				}
			}
		}

		/// <summary>
		/// The anchor keeps its row but moves to the left column; upper anchors map to UpperLeft.
		/// </summary>
		TextAnchor GetLeftAlignment(TextAnchor anchor)
		{
			if (anchor == TextAnchor.LowerLeft || anchor == TextAnchor.LowerCenter || anchor == TextAnchor.LowerRight)
			{
				return TextAnchor.LowerLeft;
			}
			else if (anchor == TextAnchor.MiddleLeft || anchor == TextAnchor.MiddleCenter || anchor == TextAnchor.MiddleRight)
			{
				return TextAnchor.MiddleLeft;
			}
			else
			{
				return TextAnchor.UpperLeft;
			}
		}

		TextAnchor GetTopAlignment(TextAnchor anchor)
		{
			if (anchor == TextAnchor.LowerLeft || anchor == TextAnchor.MiddleLeft || anchor == TextAnchor.UpperLeft)
			{
				return TextAnchor.UpperLeft;
			}
			else if (anchor == TextAnchor.LowerCenter || anchor == TextAnchor.MiddleCenter || anchor == TextAnchor.UpperCenter)
			{
				return TextAnchor.UpperCenter;
			}

			return TextAnchor.UpperRight;
		}

		IEnumerator HorizontalScroll()
		{
			WaitForSeconds delay = new WaitForSeconds(2);
			WaitForEndOfFrame frame = new WaitForEndOfFrame();

			float textSize = rect.sizeDelta.x;
			// For example, 1000 px of doubled content in a 200 px panel gives 200 / 800 / 2 =
			// 0.125, so the reset happens at 0.625. That is 500 px of the 800 px overflow, where
			// the second copy stands where the first began.
			float panelSpace = panelSize.x / (textSize - panelSize.x)/2;

			rect.anchoredPosition = Vector2.zero;

			while (true)
			{
				scrollRect.horizontalNormalizedPosition = 0;
				yield return delay;

				while (true)
				{
					scrollRect.horizontalNormalizedPosition += speed / textSize * Time.deltaTime;
					if (scrollRect.horizontalNormalizedPosition >= 0.5f + panelSpace)
					{
						scrollRect.horizontalNormalizedPosition = 0;
						break;
					}
					else
					{
						yield return frame;
					}
				}
			}
		}

		IEnumerator VerticalScroll()
		{
			WaitForSeconds delay = new WaitForSeconds(2);
			WaitForEndOfFrame frame = new WaitForEndOfFrame();

			float textSize = rect.sizeDelta.y;
			float lineSpacing = (text.lineSpacing-1f) * text.font.lineHeight;

			float panelSpacePart = (panelSize.y / (textSize-panelSize.y));

			float panelSpace = ((textSize/2) - lineSpacing - panelSpacePart) / (textSize - panelSpacePart) - (panelSpacePart / 2);

			rect.anchoredPosition = Vector2.zero;

			while (true)
			{
				// Each pass starts at the top, waits two seconds, and then moves down until the
				// threshold, where it jumps back to 1.
				scrollRect.verticalNormalizedPosition = 1;
				yield return delay;

				while (true)
				{
					scrollRect.verticalNormalizedPosition -= speed/panelSize.x/((textSize / panelSize.y)) * Time.deltaTime;
					if (scrollRect.verticalNormalizedPosition <= panelSpace)
					{
						scrollRect.verticalNormalizedPosition = 1;
						break;
					}
					else
					{
						yield return frame;
					}
				}
			}
		}

	}
}
