/*
 * Mirrors one static kill count into every Text carrying this component. SetKillCount only records
 * a change and raises a flag; the next LateUpdate formats the number as four digits, writes it to
 * all registered Text areas and clears the flag. Instances register in Start and unregister in
 * OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class KillLimitCounter : MonoBehaviour
{

    private static int      _currentKillCount = 0;
    /// <summary>
    /// D4 pads to four digits, e.g. 42 shows as 0042.
    /// </summary>
    private static string   _currentKillCountString = _currentKillCount.ToString("D4");
    private static bool     _valueChanged;
    private static readonly List<Text>  TextAreas = new List<Text>();
    
    // Use this for initialization
    void Start()
    {
        Text text = GetComponent<Text>();
        text.text = _currentKillCountString;
        TextAreas.Add(text);
    }

    void OnDestroy()
    {
        TextAreas.Remove(GetComponent<Text>());
    }

    // Update is called once per frame
    void LateUpdate()
    {
        if (_valueChanged)
        {
            UpdateValueText();
            _valueChanged = false;
        }
    }

    public static void SetKillCount(int count)
    {
        if (_currentKillCount != count)
        {
            _currentKillCount = count;
            _valueChanged = true;
        }
    }

    private void UpdateValueText()
    {
        _currentKillCountString = _currentKillCount.ToString("D4");

        int count = TextAreas.Count;

        for (int i = 0; i < count; ++i)
        {
            TextAreas[i].text = _currentKillCountString;
        }
    }
}
