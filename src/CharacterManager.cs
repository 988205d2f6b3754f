/*
 * Keeps every registered fighter in lists grouped by control kind and side, and answers
 * nearest-enemy queries. RegisterCharacter files a controller; GetTarget picks the opposite side
 * and asks NearestTarget, which scans lists with ClosestFromList while the shared _closestValue
 * holds the best distance so far. A normal query searches the Human and AI groups; a
 * non-interactible query searches only the NonInteractible BadGuy list and only
 * NonInteractibleController entries in it. The chosen target gets the asker as its MyAttacker.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterManager : Singleton<CharacterManager>
{
    protected enum PlayerRace
    {
        Human,
        AI,
        NonInteractible
    }

    public enum PlayerType
    {
        GoodGuy,
        BadGuy
    }

    /// <summary>
    /// All six race-and-side lists exist from Awake on, so later indexing never misses a key.
    /// </summary>
    protected Dictionary<PlayerRace, Dictionary<PlayerType, List<PlayerController>>> _characterRegistry;

    /// <summary>
    /// Best distance of the current search; reset by NearestTarget, so ClosestFromList only gives a
    /// meaningful result when called from there.
    /// </summary>
    protected float _closestValue;

    protected override void Awake()
    {
        base.Awake();
        _characterRegistry = new Dictionary<PlayerRace, Dictionary<PlayerType, List<PlayerController>>>();
        _characterRegistry.Add(PlayerRace.Human, new Dictionary<PlayerType, List<PlayerController>>());
        _characterRegistry[PlayerRace.Human][PlayerType.BadGuy] = new List<PlayerController>();
        _characterRegistry[PlayerRace.Human][PlayerType.GoodGuy] = new List<PlayerController>();

        _characterRegistry.Add(PlayerRace.AI, new Dictionary<PlayerType, List<PlayerController>>());
        _characterRegistry[PlayerRace.AI][PlayerType.BadGuy] = new List<PlayerController>();
        _characterRegistry[PlayerRace.AI][PlayerType.GoodGuy] = new List<PlayerController>();

        _characterRegistry.Add(PlayerRace.NonInteractible, new Dictionary<PlayerType, List<PlayerController>>());
        // These are Always gonna be bad guys. They just simply go towards the players!
        _characterRegistry[PlayerRace.NonInteractible][PlayerType.BadGuy] = new List<PlayerController>();
        _characterRegistry[PlayerRace.NonInteractible][PlayerType.GoodGuy] = new List<PlayerController>();
    }

    /// <summary>
    /// Debug aid: logs the name and distance from pc of each NonInteractible BadGuy.
    /// </summary>
    public void Print(PlayerController pc)
    {
        for (int i = 0; i < _characterRegistry[PlayerRace.NonInteractible][PlayerType.BadGuy].Count; i ++)
        {
            Debug.LogWarning("Name: " + _characterRegistry[PlayerRace.NonInteractible][PlayerType.BadGuy][i].name);
            Debug.LogWarning("Distance: "+ Vector3.Distance(pc.transform.position
                , _characterRegistry[PlayerRace.NonInteractible][PlayerType.BadGuy][i].transform.position));
        }
    }

    public void RegisterCharacter(PlayerController pc, bool nonInteractible = false)
    {
        // The group comes from the flag first, then from IsHuman. IsEnemy files the fighter as
        // BadGuy, else GoodGuy.
        _characterRegistry[nonInteractible ? PlayerRace.NonInteractible
            : (pc.IsHuman ? PlayerRace.Human
            : PlayerRace.AI)]
                [pc.IsEnemy ? PlayerType.BadGuy : PlayerType.GoodGuy]
            .Add(pc);
    }

    public PlayerController GetTarget(PlayerController pc, bool nonInteractible = false)
    {
        // An enemy looks for GoodGuys and anyone else for BadGuys; null comes back when no
        // candidate exists.
        PlayerController target = NearestTarget((pc.IsEnemy) ? PlayerType.GoodGuy : PlayerType.BadGuy, pc, nonInteractible);
            
        if (target != null)
        {
            target.MyAttacker = pc;
        }
        
        return target;
    }
        
    protected PlayerController NearestTarget(PlayerType pt, PlayerController me, bool nonInteractible = false)
    {
        PlayerController closest = null;
        _closestValue = float.PositiveInfinity;
        // For each race group
        foreach (KeyValuePair<PlayerRace, Dictionary<PlayerType, List<PlayerController>>> raceGroup in _characterRegistry)
        {
            // A normal query skips the NonInteractible group; a non-interactible query skips the
            // others and goes to the else branch.
            if(nonInteractible == false && raceGroup.Key != PlayerRace.NonInteractible)
            {
                // For each party group
                foreach (KeyValuePair<PlayerType, List<PlayerController>> sideGroup in raceGroup.Value)
                {
                    if (sideGroup.Key == pt)
                    {
                        if (sideGroup.Value.Count > 0)
                        {
                            // Element 0 is measured here and the rest by ClosestFromList from
                            // index 1, so each entry except the asker is measured once.
                            if (sideGroup.Value[0] != me)
                            {
                                float tmpDist = Vector3.Distance(me.transform.position, sideGroup.Value[0].transform.position);
                                if (tmpDist < _closestValue)
                                {
                                    closest = sideGroup.Value[0];
                                    _closestValue = tmpDist;
                                }
                            }

                        }
                        // Distances compare with strict less-than, so on a tie the earlier
                        // candidate stays. Example: asker at the origin, candidates at distance 4
                        // then 3: the first becomes closest, then the second replaces it.
                        closest = ClosestFromList(me, sideGroup.Value, closest);
                    }
                }
            }
            else
            {
                if (nonInteractible)
                {
                    // Starts at index 0, since no element of this list was measured above.
                    closest = ClosestFromList(me, _characterRegistry[PlayerRace.NonInteractible][PlayerType.BadGuy], closest, 0, true);
                }
            }
        }

        return closest;
    }

    protected PlayerController ClosestFromList(PlayerController me, List<PlayerController> pcs
        , PlayerController closest, int startAt = 1, bool nonInteractible = false)
    {
        for (int i = startAt; i < pcs.Count; i++)
        {
            if (pcs[i] != me)
            {
                // With the flag set, only NonInteractibleController entries count; without it,
                // every entry but the asker does.
                if ((nonInteractible && pcs[i] is NonInteractibleController) || !nonInteractible)
                {
                    float tmpDist = Vector3.Distance(me.transform.position, pcs[i].transform.position);
                    if (tmpDist < _closestValue)
                    {
                        closest = pcs[i];
                        _closestValue = tmpDist;
                    }
                }
            }
        }

        return closest;
    }
}
