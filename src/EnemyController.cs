using UnityEngine;

/// <summary>
/// A fighter on the enemy side; all its behaviour is PlayerController's.
/// </summary>
public class EnemyController : PlayerController
{
}
