/*
 * Layout-driven counterparts of the GUI2 controls. Each method reserves a rect from
 * GUILayoutUtility.GetRect, sized from its content and style, then forwards to the matching GUI2
 * method. Text fields and toolbars go to GUILayout directly instead. Default styles are passed as
 * strings such as "button", "box" and "label", which Unity converts to GUIStyle through the
 * current skin. Combo boxes keep their state in GUI2, so the call order rules there apply here
 * too.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public static class GUILayout2
{
	public static string TextField(string text, GUIStyle style = null)
	{
		// Same fallback and skin-wide cursor color rule as GUI2.TextField, but laid out
		// automatically.
		var realStyle = (style != null) ? style : GUI.skin.FindStyle("textfield");
		GUI.skin.settings.cursorColor = realStyle.normal.textColor;
		return GUILayout.TextField(text, realStyle);
	}
	
	public static string PasswordField(string text, char maskChar, GUIStyle style = null)
	{
		var realStyle = (style != null) ? style : GUI.skin.FindStyle("textfield");
		GUI.skin.settings.cursorColor = realStyle.normal.textColor;
		return GUILayout.PasswordField(text, maskChar, realStyle);
	}
	
	/// <summary>
	/// A null style is replaced before GetRect, so the reserved size and the drawing use the same
	/// style.
	/// </summary>
	public static bool Button(GUIContent caption, GUIStyle style = null)
	{
		if(style == null)
		{
			style = GUI.skin.FindStyle("button");
		}
		
		// GUI2.Button receives the rect GetRect returns, which GUI2 itself does not adjust.
		return GUI2.Button(GUILayoutUtility.GetRect(caption, style), caption, style);
	}
	
	public static bool Toggle(bool value, GUIContent caption, GUIStyle style = null)
	{
		if (style == null)
		{
			style = GUI.skin.FindStyle("toggle");
		}
	
		// Returns the flipped value on a completed click, as GUI2.Toggle does.
		return GUI2.Toggle(GUILayoutUtility.GetRect(caption, style), value, caption, style);
	}
	
	public static bool DeltaToggle(bool value, GUIContent caption, GUIStyle style = null)
	{
		// True only on a change from false to true. A click on a toggle that is already on returns
		// false.
		return Toggle(value, caption, style) && (value == false);
	}
	
	public static int ComboBox(int selectedItemIndex, string buttonText, GUIContent[] listContent)
	{
		return ComboBox(selectedItemIndex, new GUIContent(buttonText), listContent, "button", "box", "label");
	}
	
	public static int ComboBox(int selectedItemIndex, GUIContent buttonContent, GUIContent[] listContent)
	{
		// The rect is sized with the "button" style, matching the opener style passed along.
		return GUI2.ComboBox(GUILayoutUtility.GetRect(buttonContent, "button"), selectedItemIndex, buttonContent, listContent, "button", "box", "label");
	}
	
	public static int ComboBox(int selectedItemIndex, string buttonText, GUIContent[] listContent, GUIStyle listStyle)
	{
		return ComboBox(selectedItemIndex, new GUIContent(buttonText), listContent, "button", "box", listStyle);
	}
	
	public static int ComboBox(int selectedItemIndex, GUIContent buttonContent, GUIContent[] listContent, GUIStyle listStyle)
	{
		return GUI2.ComboBox(GUILayoutUtility.GetRect(buttonContent, "button"), selectedItemIndex, buttonContent, listContent, "button", "box", listStyle);
	}
	
	public static int ComboBox(int selectedItemIndex, string buttonText, GUIContent[] listContent, GUIStyle buttonStyle, GUIStyle boxStyle, GUIStyle listStyle)
	{
		return ComboBox(selectedItemIndex, new GUIContent(buttonText), listContent, buttonStyle, boxStyle, listStyle);
	}
	
	public static int ComboBox(int selectedItemIndex, GUIContent buttonContent, GUIContent[] listContent, GUIStyle buttonStyle, GUIStyle boxStyle, GUIStyle listStyle)
	{
		// The rect is sized with buttonStyle, so a custom opener style also sets the reserved
		// size.
		return GUI2.ComboBox(GUILayoutUtility.GetRect(buttonContent, buttonStyle), selectedItemIndex, buttonContent, listContent, buttonStyle, boxStyle, listStyle);
	}
	
	public static int HorizontalComboBox(int selectedItemIndex, string buttonText, GUIContent[] listContent)
	{
		return HorizontalComboBox(selectedItemIndex, new GUIContent(buttonText), listContent, "button", "box", "label");
	}
	
	public static int HorizontalComboBox(int selectedItemIndex, GUIContent buttonContent, GUIContent[] listContent)
	{
		// The horizontal popup opens beside the reserved rect, so only the opener takes up layout
		// space.
		return GUI2.HorizontalComboBox(GUILayoutUtility.GetRect(buttonContent, "button"), selectedItemIndex, buttonContent, listContent, "button", "box", "label");
	}

	public static int HorizontalComboBox(int selectedItemIndex, string buttonText, GUIContent[] listContent, GUIStyle listStyle)
	{
		return HorizontalComboBox(selectedItemIndex, new GUIContent(buttonText), listContent, "button", "box", listStyle);
	}

	public static int HorizontalComboBox(int selectedItemIndex, GUIContent buttonContent, GUIContent[] listContent, GUIStyle listStyle)
	{
		return GUI2.HorizontalComboBox(GUILayoutUtility.GetRect(buttonContent, "button"), selectedItemIndex, buttonContent, listContent, "button", "box", listStyle);
	}

	public static int HorizontalComboBox(int selectedItemIndex, string buttonText, GUIContent[] listContent, GUIStyle buttonStyle, GUIStyle boxStyle, GUIStyle listStyle)
	{
		return HorizontalComboBox(selectedItemIndex, new GUIContent(buttonText), listContent, buttonStyle, boxStyle, listStyle);
	}
	
	public static int HorizontalComboBox(int selectedItemIndex, GUIContent buttonContent, GUIContent[] listContent, GUIStyle buttonStyle, GUIStyle boxStyle, GUIStyle listStyle)
	{
		return GUI2.HorizontalComboBox(GUILayoutUtility.GetRect(buttonContent, buttonStyle), selectedItemIndex, buttonContent, listContent, buttonStyle, boxStyle, listStyle);
	}
	
	//Advanced version
	public static bool ListToolbar<T>(ref T selected, IEnumerable<T> list, GUIStyle style, Func<T, GUIContent> format = null)
	{
		if (format == null)
			format = GUI2.DefaultGUIContent;

		// The list is enumerated by index, by Select and by ElementAt, so it must yield the same
		// order each time.
		int selectedIndex = list.IndexOf(selected);
		int newSelectedIndex = GUILayout.Toolbar(selectedIndex, list.Select(format).ToArray(), style);

		if (selectedIndex != newSelectedIndex)
		{
			// A change writes the element at the new toolbar position back through the ref
			// parameter and reports true.
			selected = list.ElementAt(newSelectedIndex);
			return true;
		}

		return false;
	}

	public static bool ListSelectionGrid<T>(ref T current, IEnumerable<T> list, int xCount, GUIStyle style, Func<T, GUIContent> format = null)
	{
		if (format == null)
			format = GUI2.DefaultGUIContent;
		
		bool result = false;

		// The vertical group keeps the rows together in the surrounding layout, in the same place
		// as the fixed area in GUI2's version.
		GUILayout.BeginVertical();
		int countNeeded = xCount;
		if (xCount > 1)
			GUILayout.BeginHorizontal();
		
		foreach (T type in list)
		{
			bool thisSelected = type.Equals(current);
			// A click only counts when it turns on an item other than the current one.
			if(GUILayout2.Toggle(thisSelected, format(type), style) && !thisSelected)
			{
				current = type;
				result = true;
			}
			
			if (xCount > 1)
			{
				// After every xCount items, the row ends and a new one begins. For example, 5
				// items with xCount 2 give rows of 2, 2 and 1.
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
		GUILayout.EndVertical();
		
		return result;
	}
	
	public static bool ListComboBox<T>(ref T selected, IEnumerable<T> list, GUIStyle buttonStyle, GUIStyle boxStyle, GUIStyle listStyle, Func<T, GUIContent> format = null)
	{
		if (format == null)
			format = GUI2.DefaultGUIContent;
		
		int selectedIndex = list.IndexOf(selected);
		// The button content comes from format(selected), and the popup is sized and styled by the
		// given styles.
		int newSelectedIndex = ComboBox(selectedIndex, format(selected), list.Select(format).ToArray(), buttonStyle, boxStyle, listStyle);
		
		if (selectedIndex != newSelectedIndex)
		{
			selected = list.ElementAt(newSelectedIndex);	
			return true;
		}
		
		return false;
	}
}
