using System.Collections.Generic;
using UnityEngine;
using FlexibleUI;

public class Theme : MonoBehaviour{

    [Header("Theme Settings")]
    public List<GameObject> flexibleUI;
    public List<FlexibleUIData> themes;
    public bool backgroundColor;

    /// <summary>
    /// Starts at -1 so the first SetTheme, called from Start, applies themes[0].
    /// </summary>
    private int themeIndex = -1;

    private void Awake() {
        GetFlexibleUI();
    }
    private void Start() {
        SetTheme();
    }
    /// <summary>
    /// Replaces the inspector list with every child that has a FlexibleUIBase, inactive ones
    /// included, before Start uses it.
    /// </summary>
    private void GetFlexibleUI() {
        flexibleUI.Clear();
        Transform[] t = GetComponentsInChildren<Transform>(true);
        foreach (Transform k in t) {
            if (k.GetComponent<FlexibleUIBase>() != null) {
                flexibleUI.Add(k.gameObject);
            }
        }
    }
    /// <summary>
    /// Each call moves to the next theme and wraps to the first. It does nothing when the list is
    /// empty.
    /// </summary>
    public void SetTheme() {
        if (themes.Count == 0) {
            return;
        }
        themeIndex += 1;
        if (themeIndex >= themes.Count) {
            themeIndex = 0;
        }
        foreach (GameObject k in flexibleUI) {
            if (k.GetComponent<FlexibleUIBase>() != null) {
                k.GetComponent<FlexibleUIBase>().skinData = themes[themeIndex];
                k.GetComponent<FlexibleUIBase>().UpdateSkinUI();
            }
        }
        if (backgroundColor) {
            Camera.main.backgroundColor = themes[themeIndex].backgroundColor;
        }
    }
}
