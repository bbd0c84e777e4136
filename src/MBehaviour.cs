/*
 * Base component that caches transform, gameObject, collider and renderer on first access, hiding
 * the inherited members. It can also return itself to ObjectPool. The Init flags decide when to
 * look a member up, so a missing collider or renderer is searched once and then stays null.
 * Release calls the pool only when poolName is set, and deactivates the object either way.
 */
using UnityEngine;

public class MBehaviour : MonoBehaviour
{
    private Transform _transform;
    private GameObject _gameObject;
    private Collider _collider;
    private Renderer _renderer;

    [HideInInspector]
    public string poolName = string.Empty;
    [HideInInspector]
    public int poolIdx;

    //resharper disable InconsistentNaming
    private bool _transformInit = true;
    private bool _gameObjectInit = true;
    private bool _colliderInit = true;
    private bool _rendererInit = true;

    /// <summary>
    /// The cached member is used only through an MBehaviour-typed reference; a plain MonoBehaviour
    /// reference reaches Unity's own property instead.
    /// </summary>
    public new Transform transform
    {
        get
        {
            if (_transformInit)
            {
                _transform = base.transform;
                _transformInit = false;
            }
            return _transform;
        }
    }
    public new GameObject gameObject
    {
        get
        {
            if (_gameObjectInit)
            {
                _gameObject = base.gameObject;
                _gameObjectInit = false;
            }
            return _gameObject;
        }
    }
    public new Collider collider
    {
        get
        {
            if (_colliderInit)
            {
                _collider = GetComponent<Collider>();
                _colliderInit = false;
            }
            return _collider;
        }
    }
    public new Renderer renderer
    {
        get
        {
            if (_rendererInit)
            {
                _renderer = GetComponent<Renderer>();
                _rendererInit = false;
            }
            return _renderer;
        }
    }

    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }

    public void Release()
    {
        if (poolName.Length > 0)
            ObjectPool.instance.Release(poolName, poolIdx);
        gameObject.SetActive(false);
    }
}
