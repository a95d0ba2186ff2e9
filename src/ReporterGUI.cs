/*
 * Finds the sibling Reporter once in Awake and hands every OnGUI pass to its OnGUIDraw.
 */
using UnityEngine;

public class ReporterGUI : MonoBehaviour 
{
    private Reporter reporter;
    void Awake()
    {
        reporter = gameObject.GetComponent<Reporter>();
    }
    void OnGUI()
    {            
        reporter.OnGUIDraw();        
    }
}
