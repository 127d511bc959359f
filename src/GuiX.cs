/*
 * Wraps IMGUI layout groups as delegates: each one opens a horizontal or vertical group, runs the
 * caller's drawing code inside it, and then closes the group.
 */
using UnityEngine;
using System;

public static class GuiX
{
	public static Action<Action> Horizontal = horizontalBlockActions => {
		GUILayout.BeginHorizontal();
		horizontalBlockActions();
		GUILayout.EndHorizontal();
	};
	
	public static Action<Action> Vertical = verticalBlockActions => {
		GUILayout.BeginVertical();
		verticalBlockActions();
		GUILayout.EndVertical();
	};
	
	public static Action<GUIStyle, Action> VerticalStyled = (blockStyle, verticalBlockActions) => {
		// A null style uses the default, unstyled vertical group.
		if (blockStyle==null){
			GUILayout.BeginVertical();
		}
		else{
			GUILayout.BeginVertical(blockStyle);
		}
		verticalBlockActions();
		GUILayout.EndVertical();
	};
}
