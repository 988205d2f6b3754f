/*
 * An EnemyController with no added members; its behaviour is all the base class's.
 */
using UnityEngine;

public class EyebotController : EnemyController
{
}
