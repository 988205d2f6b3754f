/*
 * Slides the camera object along x by a given amount, then enables a list of controllers once it
 * arrives.
 */
using System.Collections.Generic;
using UnityEngine;

public class CameraScroller : Singleton<CameraScroller>
{
    [SerializeField] protected float _lerpSpeed = 1.0f;

    protected Vector3 _from;
    protected Vector3 _to;
    protected float _lerpProgress;
    protected bool _lerping;

    protected List<PlayerController> _activateThese;

    protected override void Awake()
    {
        base.Awake();

        _from = Vector3.zero;
        _to = Vector3.zero;
        _lerpProgress = 0f;
        _lerping = false;
        _activateThese = new List<PlayerController>();
    }

    protected void Update()
    {
        if(_lerping)
        {
            // Progress runs from 0 to 1; with _lerpSpeed 1 a slide takes one second, with 2 it
            // takes half a second.
            _lerpProgress += Time.deltaTime * _lerpSpeed;

            if (_lerpProgress >= 1)
            {
                _lerpProgress = 1f;
                _lerping = false;
                
                // Controllers are enabled only on arrival, once per slide.
                for(int i = 0; i < _activateThese.Count; i ++)
                {
                    _activateThese[i].enabled = true;
                }

                Debug.LogWarning("FUCK");
            }
            
            transform.position = Vector3.Lerp(_from, _to, _lerpProgress);
        }
    }

    public void MoveForward(float by, List<PlayerController> activateThese)
    {
        _from = transform.position;
        _to = new Vector3(_from.x + by, _from.y, _from.z);
        _lerpProgress = 0f;
        _lerping = true;
        // The caller's list is kept by reference, not copied.
        _activateThese = activateThese;
        Debug.LogWarning("_activateThese.Count: " + _activateThese.Count);
    }
}
