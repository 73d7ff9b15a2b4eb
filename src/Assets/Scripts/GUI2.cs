/*
 * Immediate-mode Unity IMGUI helpers that draw text fields, buttons and toggles at a fixed Rect,
 * and build combo boxes and value pickers on top of them. Button and Toggle take
 * GUIUtility.hotControl when pressed inside their bounds and report the click when the mouse is
 * released. Both combo boxes use Toggle as their opener. Each combo box keeps its state in a
 * ComboBoxData object keyed by its control ID, so it must be issued in the same order on every
 * OnGUI pass. A pick made in the popup window reaches the caller only through the return value of
 * a later call.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public static class GUI2
{
	/// <summary>
	/// State that persists between OnGUI passes. selectedItemIndex is the index the caller last
	/// passed in, and clickedItemIndex is the one picked in the popup. savedRect is the button rect
	/// from the last non-Layout event. windowScroll is the popup's scroll offset. windowRect, which
	/// only the horizontal box uses, is the measured size of its row.
	/// </summary>
	private class ComboBoxData
	{
		public bool isClickedComboButton;
		public int clickedItemIndex;
		public int selectedItemIndex;
		public Rect windowRect;
		public Rect savedRect;
		public Vector2 windowScroll;
	}
	
	/// <summary>
	/// Falls back to the skin's textfield style. It sets the skin-wide cursor color to that style's
	/// normal text color so the caret matches the text, and the setting stays on GUI.skin for every
	/// later control.
	/// </summary>
	public static string TextField(Rect bounds, string text, GUIStyle style = null)
	{
		var realStyle = (style != null) ? style : GUI.skin.FindStyle("textfield");
		GUI.skin.settings.cursorColor = realStyle.normal.textColor;
		return GUI.TextField(bounds, text, realStyle);
	}
	
	/// <summary>
	/// Same style fallback and cursor color rule as TextField, with the text shown masked by
	/// maskChar.
	/// </summary>
	public static string PasswordField(Rect bounds, string text, char maskChar, GUIStyle style = null)
	{
		var realStyle = (style != null) ? style : GUI.skin.FindStyle("textfield");
		GUI.skin.settings.cursorColor = realStyle.normal.textColor;
		return GUI.PasswordField(bounds, text, maskChar, realStyle);
	}
	
	public static bool Button(Rect bounds, GUIContent caption, GUIStyle style = null)
	{
		var realStyle = (style != null) ? style : GUI.skin.FindStyle("button");
		
		// The ID is hinted with the bounds' hash, so two buttons with equal rects share a hint.
		int controlID = GUIUtility.GetControlID(bounds.GetHashCode(), FocusType.Passive);
		bool isInPosition = bounds.Contains(Event.current.mousePosition);
		bool isHot = (GUIUtility.hotControl == controlID);
		
		// While another control holds the mouse, this one shows no hover and cannot be pressed.
		if (GUIUtility.hotControl != 0 && !isHot)
			isInPosition = false;
		
		Event current = Event.current;
		if (current.type == EventType.Repaint)
			realStyle.Draw(bounds, new GUIContent(caption), isInPosition, isHot, false, false);
		
		switch (current.GetTypeForControl(controlID))
		{
			// A press inside the bounds claims hotControl and consumes the event, so controls
			// below it do not also react.
			case EventType.MouseDown:
				if (isInPosition)
				{
					GUIUtility.hotControl = controlID;
					current.Use();
				}
				break;
			// Releasing frees hotControl. The click counts only if the pointer is still over the
			// bounds, so dragging off before releasing cancels it.
			case EventType.MouseUp:
				if (GUIUtility.hotControl == controlID)
				{
					GUIUtility.hotControl = 0;
					current.Use();
				}
				
				if (isInPosition && bounds.Contains(Event.current.mousePosition))
					return true;
				break;
		}
		return false;
	}
	
	//Toggle only changes it's value when state changes from false to true
	
	public static bool DeltaToggle(Rect bounds, bool value, GUIContent caption, GUIStyle style = null)
	{
		// Worked cases: with value false, a click makes Toggle return true, so the result is true.
		// With value true, Toggle returns false on a click and true otherwise, so the result is
		// false either way.
		return Toggle(bounds, value, caption, style) && (value == false);
	}
	
	/// <summary>
	/// Same press and release handling as Button, with the current value drawn as the style's on
	/// state.
	/// </summary>
	public static bool Toggle(Rect bounds, bool value, GUIContent caption, GUIStyle style = null)
	{
		GUIStyle realStyle = (style != null) ? style : GUI.skin.FindStyle("toggle");
		
		int controlID = GUIUtility.GetControlID(bounds.GetHashCode(), FocusType.Passive);
		bool isInPosition = bounds.Contains(Event.current.mousePosition);
		bool isHot = (GUIUtility.hotControl == controlID);
		
		if (GUIUtility.hotControl != 0 && !isHot)
			isInPosition = false;
		
		Event current = Event.current;
		if (current.type == EventType.Repaint)
			realStyle.Draw(bounds, new GUIContent(caption), isInPosition, isHot, value, false);
		
		switch (current.GetTypeForControl(controlID))
		{
			case EventType.MouseDown:
				if (isInPosition)
				{
					GUIUtility.hotControl = controlID;
					current.Use();
				}
				break;
			case EventType.MouseUp:
				if (GUIUtility.hotControl == controlID)
				{
					GUIUtility.hotControl = 0;
					current.Use();
				}
				
				// A completed click returns the flipped value. Every other event returns the value
				// unchanged.
				if (isInPosition && bounds.Contains(Event.current.mousePosition))
					return (value == false);
				break;
		}
		return value;
	}
	
	public static int ComboBox(Rect rect, int selectedItemIndex, string buttonText, GUIContent[] listContent)
	{
		return ComboBox(rect, selectedItemIndex, new GUIContent(buttonText), listContent, "button", "box", "label");
	}
	
	public static int ComboBox(Rect rect, int selectedItemIndex, GUIContent buttonContent, GUIContent[] listContent)
	{
		return ComboBox(rect, selectedItemIndex, buttonContent, listContent, "button", "box", "label");
	}
	
	public static int ComboBox(Rect rect, int selectedItemIndex, string buttonText, GUIContent[] listContent, GUIStyle listStyle)
	{
		return ComboBox(rect, selectedItemIndex, new GUIContent(buttonText), listContent, "button", "box", listStyle);
	}
	
	public static int ComboBox(Rect rect, int selectedItemIndex, GUIContent buttonContent, GUIContent[] listContent, GUIStyle listStyle)
	{
		return ComboBox(rect, selectedItemIndex, buttonContent, listContent, "button", "box", listStyle);
	}
	
	public static int ComboBox(Rect rect, int selectedItemIndex, string buttonText, GUIContent[] listContent, GUIStyle buttonStyle, GUIStyle boxStyle, GUIStyle listStyle)
	{
		return ComboBox(rect, selectedItemIndex, new GUIContent(buttonText), listContent, buttonStyle, boxStyle, listStyle);
	}
	
	public static int ComboBox(Rect rect, int selectedItemIndex, GUIContent buttonContent, GUIContent[] listContent, GUIStyle buttonStyle, GUIStyle boxStyle, GUIStyle listStyle)
	{
		// An unhinted ID depends only on call order, and the state object below is looked up by
		// it.
		int myCID = GUIUtility.GetControlID(FocusType.Passive);
		ComboBoxData data = (ComboBoxData)GUIUtility.GetStateObject(typeof(ComboBoxData), myCID);
		// If the caller passes a new index, it wins and any pending popup pick is dropped.
		// Otherwise the pick stored by the popup window in an earlier pass becomes the result.
		if (selectedItemIndex != data.selectedItemIndex)
		{
			data.selectedItemIndex = selectedItemIndex;
			data.clickedItemIndex = selectedItemIndex;
		}
		else
		{
			data.selectedItemIndex = data.clickedItemIndex;
			selectedItemIndex = data.clickedItemIndex;
		}
		// The Layout pass reuses the rect from the last non-Layout event, so the opener and popup
		// are placed the same way in every pass.
		if (Event.current.type == EventType.Layout)
			rect = data.savedRect;
		else
			data.savedRect = rect;
		
		// The opener is a Toggle, so clicking it flips the popup between open and closed.
		data.isClickedComboButton = Toggle(rect, data.isClickedComboButton, buttonContent, buttonStyle);
		
		if (data.isClickedComboButton)
		{	
			float buttonHeight = rect.height;
			// The popup window is placed in screen coordinates, so the list rect adds the screen
			// position of the current GUI origin to the button rect.
			Vector2 screenPoint = GUIUtility.GUIToScreenPoint(Vector2.zero);
			
			Rect listRect = new Rect();
			listRect.x = screenPoint.x + rect.x + boxStyle.margin.left;
			listRect.y = screenPoint.y + rect.y + buttonHeight + boxStyle.margin.top;
			listRect.width = rect.width - boxStyle.margin.left - boxStyle.margin.right;
			// The list height starts as the sum of each item's height at the list width.
			listRect.height = listContent.Sum((c) => { return listStyle.CalcHeight(c, listRect.width); });
			
			if (listContent.Length > 0)
			{
				// Item margins collapse: each gap between items takes the larger of bottom and
				// top. For example, 3 items 20 high with top 2 and bottom 4 give 60 + 4 + 4·2 + 2
				// = 74.
				listRect.height +=
				Mathf.Max(0,          listStyle.margin.bottom) +
				(Mathf.Max(0,         listStyle.margin.bottom, listStyle.margin.top) * (listContent.Length - 1)) +
				Mathf.Max(0,          listStyle.margin.top);
			}
			
			listRect.height += Mathf.Max(0, boxStyle.padding.bottom) + Mathf.Max(0, boxStyle.padding.top);
			
			// If the list would run past the bottom of the screen and there is room above the
			// button, it opens upward. Its height is cut to the space above the button if needed.
			// Otherwise it is clipped to the screen bottom.
			if (listRect.y + listRect.height > Screen.height)
			{
				if (rect.y - listRect.height >= 0)
				{
					if (screenPoint.y + rect.y < listRect.height)
						listRect.height = screenPoint.y + rect.y;
					
					listRect.y = screenPoint.y + rect.y - listRect.height;
				}
				else
				{
					listRect.height = Screen.height - listRect.y;
				}
			}
			
			// The window ID is the control ID, which keeps each combo box's popup window distinct.
			Rect returnRect = GUILayout.Window(myCID, listRect, (id) =>
			{
				// If this combo box holds the mouse, it lets go while the list draws so the items
				// can take clicks, and takes the mouse back afterwards if nothing else claimed it.
				bool checkHotControl = (GUIUtility.hotControl == myCID);
				if (checkHotControl)
					GUIUtility.hotControl = 0; // 0 = none
				
				data.windowScroll = GUILayout.BeginScrollView(data.windowScroll);
				// A MouseUp that the list consumed closes the popup even when the same item was
				// clicked again and the index did not change.
				bool checkMouseUsed = (Event.current.type == EventType.MouseUp);
				int newSelectedItemIndex = GUILayout.SelectionGrid(selectedItemIndex, listContent, 1, listStyle);
				// A new pick is stored and the popup closes. The pick is returned on the next call
				// through the else branch above.
				if (newSelectedItemIndex != selectedItemIndex)
				{
					data.clickedItemIndex = newSelectedItemIndex;
					data.isClickedComboButton = false;
				}
				if (checkMouseUsed && Event.current.type == EventType.Used)
					data.isClickedComboButton = false;
				
				GUILayout.EndScrollView();
				if (checkHotControl && GUIUtility.hotControl == 0)
					GUIUtility.hotControl = myCID;
			}, GUIContent.none, boxStyle);
			
			// While the pointer is over the popup, the combo box holds hotControl so controls
			// under the window do not respond. It releases hotControl once the pointer leaves,
			// except during Layout.
			if (returnRect.Contains(GUIUtility.GUIToScreenPoint(Event.current.mousePosition)))
			{
				if (GUIUtility.hotControl == 0)
					GUIUtility.hotControl = myCID;
			}
			else if (Event.current.type != EventType.Layout && GUIUtility.hotControl == myCID)
			{
				GUIUtility.hotControl = 0;
			}
			
			// A left-button press outside both the button (GUI coordinates) and the popup (screen
			// coordinates) closes the list.
			if (!rect.Contains(Event.current.mousePosition) && !returnRect.Contains(GUIUtility.GUIToScreenPoint(Event.current.mousePosition)))
			{
				if (Input.GetMouseButtonDown(0))
				{
					data.isClickedComboButton = false;
				}
			}
		}
		
		return selectedItemIndex;
	}
	
	//Horizontal version
	public static int HorizontalComboBox(Rect rect, int selectedItemIndex, string buttonText, GUIContent[] listContent)
	{
		return HorizontalComboBox(rect, selectedItemIndex, new GUIContent(buttonText), listContent, "button", "box", "label");
	}
	
	public static int HorizontalComboBox(Rect rect, int selectedItemIndex, GUIContent buttonContent, GUIContent[] listContent)
	{
		return HorizontalComboBox(rect, selectedItemIndex, buttonContent, listContent, "button", "box", "label");
	}

	public static int HorizontalComboBox(Rect rect, int selectedItemIndex, string buttonText, GUIContent[] listContent, GUIStyle listStyle)
	{
		return HorizontalComboBox(rect, selectedItemIndex, new GUIContent(buttonText), listContent, "button", "box", listStyle);
	}

	public static int HorizontalComboBox(Rect rect, int selectedItemIndex, GUIContent buttonContent, GUIContent[] listContent, GUIStyle listStyle)
	{
		return HorizontalComboBox(rect, selectedItemIndex, buttonContent, listContent, "button", "box", listStyle);
	}

	public static int HorizontalComboBox(Rect rect, int selectedItemIndex, string buttonText, GUIContent[] listContent, GUIStyle buttonStyle, GUIStyle boxStyle, GUIStyle listStyle)
	{
		return HorizontalComboBox(rect, selectedItemIndex, new GUIContent(buttonText), listContent, buttonStyle, boxStyle, listStyle);
	}
	
	/// <summary>
	/// Same state handling, hot-control handling and outside-click closing as ComboBox, but the
	/// items form a single row of toggles in a window beside the button.
	/// </summary>
	public static int HorizontalComboBox(Rect rect, int selectedItemIndex, GUIContent buttonContent, GUIContent[] listContent, GUIStyle buttonStyle, GUIStyle boxStyle, GUIStyle listStyle)
	{
		int myCID = GUIUtility.GetControlID(FocusType.Passive);
		ComboBoxData data = (ComboBoxData)GUIUtility.GetStateObject(typeof(ComboBoxData), myCID);
		if (selectedItemIndex != data.selectedItemIndex)
		{
			data.selectedItemIndex = selectedItemIndex;
			data.clickedItemIndex = selectedItemIndex;
		}
		else
		{
			data.selectedItemIndex = data.clickedItemIndex;
			selectedItemIndex = data.clickedItemIndex;
		}
		if (Event.current.type == EventType.Layout)
			rect = data.savedRect;
		else
			data.savedRect = rect;
		
		data.isClickedComboButton = Toggle(rect, data.isClickedComboButton, buttonContent, buttonStyle);
		
		if (data.isClickedComboButton)
		{
			// buttonHeight holds the button's width here, which is used to place the row just
			// right of the button.
			float buttonHeight = rect.width;
			Vector2 screenPoint = GUIUtility.GUIToScreenPoint(Vector2.zero);
			
			// The width comes from the row size measured in an earlier Repaint pass, and the
			// height matches the button.
			Rect listRect = data.windowRect;
			listRect.x = screenPoint.x + rect.x + buttonHeight;
			listRect.y = screenPoint.y + rect.y;
			listRect.height = rect.height;
			
			// If the row would pass the right edge of the screen and fits on the left, it is
			// placed left of the button instead.
			if (listRect.x + listRect.width > Screen.width && rect.x - listRect.width >= 0)
				listRect.x = screenPoint.x + rect.x - listRect.width;
			
			Rect returnRect = GUILayout.Window(myCID, listRect, (id) =>
			{
				bool checkHotControl = (GUIUtility.hotControl == myCID);
				if (checkHotControl)
					GUIUtility.hotControl = 0; // 0 = none
				
				data.windowScroll = GUILayout.BeginScrollView(data.windowScroll);
				GUILayout.BeginHorizontal();
				bool checkMouseUsed = (Event.current.type == EventType.MouseUp);
				int newSelectedItemIndex = selectedItemIndex;
				// The picked item is the last one whose toggle state differs from whether it is
				// the current selection. Clicking the current item only unsets its toggle, so the
				// index stays the same.
				for (int i = 0; i < listContent.Length; ++i)
				{
					bool listToggleState = GUILayout2.Toggle(selectedItemIndex == i, listContent[i], listStyle);
					if (listToggleState != (selectedItemIndex == i))
						newSelectedItemIndex = i;
				}
				if (newSelectedItemIndex != selectedItemIndex)
				{
					data.clickedItemIndex = newSelectedItemIndex;
					data.isClickedComboButton = false;
				}
				if (checkMouseUsed && Event.current.type == EventType.Used)
					data.isClickedComboButton = false;
				GUILayout.EndHorizontal();
				
				// The row's size is recorded only on Repaint, when GetLastRect holds the real
				// layout rect. The next pass sizes the window from it.
				if (Event.current.type == EventType.Repaint)
					data.windowRect = GUILayoutUtility.GetLastRect();
				
				GUILayout.EndScrollView();
				if (checkHotControl && GUIUtility.hotControl == 0)
					GUIUtility.hotControl = myCID;
			}, string.Empty, boxStyle);
			
			if (returnRect.Contains(GUIUtility.GUIToScreenPoint(Event.current.mousePosition)))
			{
				if (GUIUtility.hotControl == 0)
					GUIUtility.hotControl = myCID;
			}
			else if (Event.current.type != EventType.Layout && GUIUtility.hotControl == myCID)
			{
				GUIUtility.hotControl = 0;
			}
			
			if (!rect.Contains(Event.current.mousePosition) && !returnRect.Contains(GUIUtility.GUIToScreenPoint(Event.current.mousePosition)))
			{
				if (Input.GetMouseButtonDown(0))
				{
					data.isClickedComboButton = false;
				}
			}
		}
		
		return selectedItemIndex;
	}
	
	public static GUIContent DefaultGUIContent<T>(T value)
	{
		// Convert.ToString supplies the label text, and the content has no image or tooltip.
		return new GUIContent(Convert.ToString(value));
	}
	
	//Advanced version
	public static bool ListToolbar<T>(Rect position, ref T selected, IEnumerable<T> list, GUIStyle style, Func<T, GUIContent> format = null)
	{
		// The list is enumerated several times, so indices line up only if each enumeration yields
		// the same sequence.
		if (format == null)
			format = DefaultGUIContent;
		
		int selectedIndex = list.IndexOf(selected);
		int newSelectedIndex = GUI.Toolbar(position, selectedIndex, list.Select(format).ToArray(), style);
		
		if (selectedIndex != newSelectedIndex)
		{
			// The toolbar's new index is mapped back to the element at that position and written
			// through the ref parameter.
			selected = list.ElementAt(newSelectedIndex);	
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Toggles are laid out inside a fixed area, xCount per row. When xCount is 1 or less, they
	/// stack vertically.
	/// </summary>
	public static bool ListSelectionGrid<T>(Rect position, ref T current, IEnumerable<T> list, int xCount, GUIStyle style, Func<T, GUIContent> format = null)
	{
		if (format == null)
			format = DefaultGUIContent;
		
		bool result = false;
		GUILayout.BeginArea(position);
		int countNeeded = xCount;
		if (xCount > 1)
			GUILayout.BeginHorizontal();
		
		foreach (T type in list)
		{
			bool thisSelected = type.Equals(current);
			// The method returns true only when an item that was not already selected is switched
			// on. Clicking the selected item leaves current as it is.
			if(GUILayout2.Toggle(thisSelected, format(type), style) && !thisSelected)
			{
				current = type;
				result = true;
			}
			
			if (xCount > 1)
			{
				// The countdown closes a row after every xCount items. For example, 7 items with
				// xCount 3 form rows of 3, 3 and 1. When the count divides evenly, the final row
				// begun here stays empty.
				if ((--countNeeded) == 0)
				{
					countNeeded = xCount;
					GUILayout.EndHorizontal();
					GUILayout.BeginHorizontal();
				}
			}
		}
		
		if (xCount > 1)
			GUILayout.EndHorizontal();
		GUILayout.EndArea();

		return result;
	}
	
	//Advanced version
	public static bool ListComboBox<T>(Rect position, ref T selected, IEnumerable<T> list, GUIStyle buttonStyle, GUIStyle boxStyle, GUIStyle listStyle, Func<T, GUIContent> format = null)
	{
		if (format == null)
			format = DefaultGUIContent;
		
		int selectedIndex = list.IndexOf(selected);
		// The button shows format(selected), and the popup lists every element formatted the same
		// way.
		int newSelectedIndex = ComboBox(position, selectedIndex, format(selected), list.Select(format).ToArray(), buttonStyle, boxStyle, listStyle);
		
		if (selectedIndex != newSelectedIndex)
		{
			selected = list.ElementAt(newSelectedIndex);	
			return true;
		}
		
		return false;
	}
}
