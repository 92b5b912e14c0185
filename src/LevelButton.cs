/*
 * A level-select button that shows a level's number, best time and painting, and tilts the
 * painting's frame instead of its own transform. Validation finds the painting from the object's
 * name and finds the two text meshes. Setup writes to all of these, so it needs validation to have
 * run first. Buttons sort by name, ignoring case.
 */
using UnityEngine;
using System.Collections;
using RenvaTra.ProgrammableValidation;
using RenvaTra.InCommon;

public class LevelButton : DefaultButton, System.IComparable<LevelButton> {
    public LevelObject levelObject;
    [SerializeField] private float numberUnlockedAlpha;
    [SerializeField] private float numberlockedAlpha;

    public LevelPainting painting;
    [SerializeField] private tk2dTextMesh textTime;
    [SerializeField] private tk2dTextMesh textButton;
    private Transform frame;

    protected override void OnValidation(OperationResultHandler pResultHandler) {
        base.OnValidation(pResultHandler);
        painting = this.GetElement<LevelPainting>(string.Format("*/Painting{0}", name.Substring(name.Length - 2)));
        frame = painting.transform;
        textTime = this.GetElement<tk2dTextMesh>("*/TextTime");
        textButton = this.GetElement<tk2dTextMesh>("*/TextButton");
    }

    public void Setup(bool unlocked) {
        if (levelObject != null) {
            textButton.text = levelObject.levelNumber.ToString();
            Color tColor = textButton.color;
            if (unlocked) {
                tColor.a = numberUnlockedAlpha;
            } else {
                tColor.a = numberlockedAlpha;
            }
            textButton.color = tColor;
        }

        // With no level there is nothing to paint or time.
        if (levelObject == null)
            return;

        // TIME_NONE is the best-time value checked here to mean no time recorded; zero fewest
        // deaths is passed as the second flag.
        painting.Setup(levelObject.bestTime != LevelObject.TIME_NONE, levelObject.fewestDeaths == 0);

        SetTime();
    }

    protected override void Tilt() {
        if (!tiltOnPress)
            return;

        savedRotation = ((Random.value > 0.5f) ? 1f : -1f) * Random.Range(minTiltAngle, maxTiltAngle);
        // This is the base class's random tilt, applied to the painting's transform that
        // validation stored in frame.
        frame.rotation *= Quaternion.Euler(0f, 0f, savedRotation);
    }

    protected override void RestoreTilt() {
        if (!tiltOnPress)
            return;

        frame.rotation = Quaternion.identity;
    }

    private void SetTime() {
        textTime.text = levelObject.GetBestTimeAsString();
    }

    public int CompareTo(LevelButton other) {
        return new System.Collections.CaseInsensitiveComparer().Compare(this.name, other.name);
    }
}
