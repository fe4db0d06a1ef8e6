using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Copies of one prefab kept under a parent; an inactive copy counts as free.
/// </summary>
public class ObjectPool
{
    private GameObject          m_Prefab    = null;
    private Transform           m_Parent    = null;
    private List<GameObject>    m_Objects   = new List<GameObject>();

    public ObjectPool(GameObject prefab, int initialCount, Transform parent)
    {
        m_Prefab = prefab;
        m_Parent = parent;
        for (int i = 0; i < initialCount; i++)
        {
            CreateObject();
        }
    }

    /// <summary>
    /// Hands out an inactive object of the pool, or a new one; the caller activates it.
    /// </summary>
    public GameObject GetObject()
    {
        for (int i = 0; i < m_Objects.Count; i++)
        {
            if (!m_Objects[i].activeSelf)
            {
                return m_Objects[i];
            }
        }
        return CreateObject();
    }

    private GameObject CreateObject()
    {
        GameObject obj = Object.Instantiate(m_Prefab);
        obj.SetActive(false);
        obj.transform.SetParent(m_Parent, false);
        m_Objects.Add(obj);
        return obj;
    }
}
