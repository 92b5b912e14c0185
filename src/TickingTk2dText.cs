/*
 * Counts a text mesh between two integers as progress moves; SetRange must be called before
 * SetText.
 */
using UnityEngine;
using RenvaTra.ProgrammableValidation;
using RenvaTra.InCommon;

public class TickingTk2dText : PVMonoBehaviour {
    [System.NonSerialized] public tk2dTextMesh text;
    [System.NonSerialized] public float tickingValue;

    private int from;
    private int to;

    protected override void OnValidation(OperationResultHandler pResultHandler) {
        text = this.GetElement<tk2dTextMesh>();
    }

    public void SetRange(int from, int to) {
        this.from = from;
        this.to = to;
    }

    public void SetText(float progress) {

        // Lerp clamps progress to 0..1. For a range of 0 to 50, progress 0.5 shows 25, while 0.51
        // gives 25.5, which Mathf.Round takes to the even 26.
        tickingValue = Mathf.Lerp(from, to, progress);
        text.text = Mathf.Round(tickingValue).ToString();
    }
}
