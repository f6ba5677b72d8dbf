/*
 * A grid layout that resizes its cells to fill the rect. One count, columns or rows, is fixed in
 * the inspector and the other is derived from the number of children. The width and height left
 * after padding and spacing are then split evenly between cells.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
[AddComponentMenu("Layout/Auto Grid Layout Group", 152)]

public class AutoGridLayout : GridLayoutGroup
{
    [SerializeField]
    private bool m_IsColumn;

    // Specific count for column or row.
    [SerializeField]
    private int m_Column = 1;
    [SerializeField]
    private int m_Row = 1;

    /// <summary>
    /// Runs the base pass first, then overwrites cellSize. A configured count of zero or less is
    /// treated as one.
    /// </summary>
    public override void CalculateLayoutInputHorizontal()
    {
        base.CalculateLayoutInputHorizontal();

        float fColumnCount = -1;
        float fRowCount = -1;

        if (m_IsColumn)
        {
            fColumnCount = m_Column;
            if (fColumnCount <= 0)
            {
                fColumnCount = 1;
            }

            // Uses float division, so 7 children over 3 columns gives ceil(2.33), which is 3 rows.
            // With no children this still counts one row.
            fRowCount = Mathf.Max(1, Mathf.CeilToInt(transform.childCount / fColumnCount));
        }
        else
        {
            fRowCount = m_Row;
            if (fRowCount <= 0)
            {
                fRowCount = 1;
            }

            fColumnCount = Mathf.Max(1, Mathf.CeilToInt(transform.childCount / fRowCount));
        }

        // Example: a height of 500 with 3 rows, spacing.y of 10 and top and bottom padding of 5
        // each gives (500 - 20 - 10) / 3 = 156.67 per cell.
        float fCellHeight = (rectTransform.rect.height - (fRowCount - 1) * spacing.y - (padding.top + padding.bottom)) / fRowCount;
        float fCellWidth = (rectTransform.rect.width - (fColumnCount - 1) * spacing.x - (padding.right + padding.left)) / fColumnCount;

        Vector2 size = new Vector2(fCellWidth, fCellHeight);

        cellSize = size;
    }
}
