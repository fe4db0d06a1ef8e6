/*
 * Base class of the screens that UIScreenController shows. Rows copied from a prefab are placed in
 * m_RowContainer and tracked here, so ClearRows can destroy them before a screen refills its list.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One screen of UIScreenController; OnShow gets the data that Show was given.
/// </summary>
public abstract class UIScreen : MonoBehaviour
{
    [Tooltip("The transform that list rows are added to.")]
    [SerializeField]
    protected Transform m_RowContainer = null;

    /// <summary>
    /// Only rows added through AddRow are destroyed by ClearRows.
    /// </summary>
    private List<GameObject> m_Rows = new List<GameObject>();

    public abstract void OnShow(object data);

    protected void ClearRows()
    {
        for (int i = 0; i < m_Rows.Count; i++)
        {
            Destroy(m_Rows[i]);
        }
        m_Rows.Clear();
    }

    protected T AddRow<T>(T rowPrefab) where T : Component
    {
        T row = Instantiate(rowPrefab);
        row.transform.SetParent(m_RowContainer, false);
        row.gameObject.SetActive(true);
        m_Rows.Add(row.gameObject);
        return row;
    }
}
