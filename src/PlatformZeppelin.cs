/*
 * Moves a triggered platform with an eased start and stop. GetTraveledDistance advances a private
 * clock by the time provider's delta unless paused, then maps it through combinedCurve to a
 * distance along the path. Setup builds that curve from easeInCurve over the first segment and
 * easeOutCurve over the last. Reset clears the clock and triggerActive, which stays off until the
 * intro animation reports completion.
 */
using System.Collections;
using RenvaTra.InCommon;
using UnityEngine;

public class PlatformZeppelin : PlatformMovingTriggered
{
    const int MIN_NODES = 3; // start node + first bell curve node + last bell curve node

    [SerializeField] string introTrigger;

    [SerializeField] AnimationCurve easeInCurve;
    [SerializeField] AnimationCurve easeOutCurve;
    
    [SerializeField] AnimationCurve combinedCurve;

    AnimationStateTrigger triggerIntroComplete;

    float timeTraveled = 0;
    float timeToFinish;

    protected override void OnValidation(OperationResultHandler pResultHandler)
    {
        // CombineCurves reads pathLenghts[moveNodes - 2], so the count is raised to the minimum
        // before base validation sees it.
        if (moveNodes < MIN_NODES)
            moveNodes = MIN_NODES;

        base.OnValidation(pResultHandler);

        triggerIntroComplete = GetElement<AnimationStateTrigger>();
    }

    public override void Setup(SheTimeProvider timeProvider)
    {
        base.Setup(timeProvider);
        
        CombineCurves();

        timeToFinish = totalPathLenght / speed;
    }

    public override void Reset()
    {
        base.Reset();

        timeTraveled = 0;
        triggerActive = false;

        animator.ResetTrigger(introTrigger);

        StartCoroutine(SetTriggetIntroCompleteCoroutine());
    }

    IEnumerator SetTriggetIntroCompleteCoroutine()
    {
        yield return null;

        triggerIntroComplete.onComplete = OnIntroComplete;
    }

    void OnIntroComplete()
    {
        triggerActive = true;
    }

    protected override float GetTraveledDistance()
    {
        if (!timeProvider.paused)
            timeTraveled += timeProvider.deltaTime;

        return combinedCurve.Evaluate(timeTraveled / timeToFinish) * totalPathLenght;
    }

    [ContextMenu("CombineCurves")]
    public void EditorCombineCurves()
    {
        SetPathLenghts();

        CombineCurves();
    }

    void CombineCurves()
    {
        Keyframe[] keysIn = easeInCurve.keys;
        Keyframe[] keysOut = easeOutCurve.keys;

        Keyframe[] keysCombined = new Keyframe[keysIn.Length + keysOut.Length];

        // Example: a 10-unit path with a first segment of 2 and a last of 3 gives inNormBound 0.2
        // and outNormBound 0.3. If both source curves run from (0,0) to (1,1), the ease-in keys
        // land in [0, 0.2] and the ease-out keys in [0.7, 1].
        float inNormBound = pathLenghts[0] / totalPathLenght;
        float outNormBound = pathLenghts[moveNodes - 2] / totalPathLenght;
        float outNormBoundComplement = (1 - outNormBound);

        for (int i = 0; i < keysIn.Length; i++)
        {
            keysIn[i].time *= inNormBound;
            keysIn[i].value *= inNormBound;
        }

        for (int i = 0; i < keysOut.Length; i++)
        {
            keysOut[i].time *= outNormBound;
            keysOut[i].time += outNormBoundComplement;

            keysOut[i].value *= outNormBound;
            keysOut[i].value += outNormBoundComplement;

        }

        // Both seam keys lie on the line y = x, and a slope of 1 at each matches that line, so the
        // middle section is straight and its speed is constant.
        keysIn[keysIn.Length - 1].inTangent = 1;
        keysIn[keysIn.Length - 1].outTangent = 1;

        keysOut[0].inTangent = 1;
        keysOut[0].outTangent = 1;

        keysIn.CopyTo(keysCombined, 0);
        keysOut.CopyTo(keysCombined, keysIn.Length);

        combinedCurve = new AnimationCurve(keysCombined);
    }
}
