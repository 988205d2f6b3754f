/*
 * Shows one randomly chosen child splatter at each hit and, when Die is called, returns to the
 * last hit and shows all the others too.
 */
using System.Collections.Generic;
using UnityEngine;

public class BloodSplatter : MonoBehaviour
{

    protected List<GameObject> _splatters;

    
    protected GameObject _curSplatter;
    protected Vector3 _lastHitPoint;
    protected Vector3 _lastNormal;

    protected void Awake()
    {
        // Each direct child is a splatter variant; at least one is needed, or the random index
        // below fails.
        _splatters = new List<GameObject>();

        foreach(Transform each in transform)
        {
            _splatters.Add(each.gameObject);
        }
    }

    public void NextSplatter(Vector3 hitPoint, Vector3 normal)
    {
        if(_curSplatter != null)
        {
            _curSplatter.SetActive(false);
        }

        _curSplatter = _splatters[Random.Range(0, _splatters.Count)];

        // The whole object moves to the hit, with its right axis along the surface normal.
        _lastHitPoint = transform.position = hitPoint;
        _lastNormal = transform.right = normal ;
        _curSplatter.SetActive(true);
    }

    public virtual void Die()
    {
        transform.position = _lastHitPoint;
        transform.right = _lastNormal;

        for (int i = 0; i < _splatters.Count; i++)
        {
            if (_splatters[i] != _curSplatter)
            {
                _splatters[i].SetActive(true);
            }
        }
    }
}
