using UnityEngine;

/// <summary>
/// A waypoint that AI fighters detour to when they give up or get stuck. It registers as
/// non-interactible and stands still.
/// </summary>
public class NonInteractibleController : PlayerController
{
    protected override void Start()
    {
        Singleton<CharacterManager>.Instance.RegisterCharacter(this, true);
        _cs = Singleton<CameraScroller>.Instance;
    }

    protected override void Update()
    {
    }
}
