/*
 * Cycles a list of FlexibleUIData themes across every FlexibleUIBase in this object's hierarchy.
 * Awake gathers the targets and Start applies the first theme. Each later SetTheme call moves on
 * to the next theme, wrapping back to the start.
 */
using System.Collections.Generic;
using UnityEngine;
using FlexibleUI;

public class Theme : MonoBehaviour{

    [Header("Theme Settings")]
    public List<GameObject> flexibleUI;
    public List<FlexibleUIData> themes;
    public bool backgroundColor;

    /// <summary>
    /// Starts at -1 so the first SetTheme lands on index 0.
    /// </summary>
    private int themeIndex = -1;

    private void Awake() {
        GetFlexibleUI();
    }
    private void Start() {
        SetTheme();
    }
    private void GetFlexibleUI() {
        // Any list set in the Inspector is replaced by the scan below.
        flexibleUI.Clear();
        // Passing true includes inactive children, and the result also holds this object itself.
        Transform[] children = GetComponentsInChildren<Transform>(true);
        foreach (Transform child in children) {
            if (child.GetComponent<FlexibleUIBase>() != null) {
                flexibleUI.Add(child.gameObject);
            }
        }
    }
    public void SetTheme() {
        if (themes.Count == 0) {
            return;
        }
        themeIndex += 1;
        if (themeIndex >= themes.Count) {
            themeIndex = 0;
        }
        foreach (GameObject flexible in flexibleUI) {
            if (flexible.GetComponent<FlexibleUIBase>() != null) {
                flexible.GetComponent<FlexibleUIBase>().skinData = themes[themeIndex];
                flexible.GetComponent<FlexibleUIBase>().UpdateSkinUI();
            }
        }
        if (backgroundColor) {
            Camera.main.backgroundColor = themes[themeIndex].backgroundColor;
        }
    }
}
