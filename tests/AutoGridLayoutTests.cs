/*
 * Builds a 500 by 500 grid with 20 padding, 10 spacing and seven children. It sets
 * AutoGridLayout's private serialized fields by reflection, runs one layout pass and checks the
 * cell size it computes.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class AutoGridLayoutTests
{
    static AutoGridLayout Grid(params (string field, object value)[] serialized)
    {
        Host.Reset();
        var grid = new GameObject("Grid", typeof(RectTransform)).AddComponent<AutoGridLayout>();
        ((RectTransform)grid.transform).sizeDelta = new Vector2(500, 500);
        grid.spacing = new Vector2(10, 10);
        grid.padding = new UnityEngine.UI.RectOffset(20, 20, 20, 20);
        for (int i = 0; i < 7; i++) new GameObject("Cell" + i).transform.SetParent(grid.transform);
        foreach (var (field, value) in serialized)
            typeof(AutoGridLayout).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(grid, value);
        grid.CalculateLayoutInputHorizontal();
        return grid;
    }

    [Fact]
    public void OneRowByDefaultFillsTheRect()
    {
        var grid = Grid();
        // One row of seven: width (500 - 40 - 6 * 10) / 7 = 57.14, height 500 - 40 = 460.
        Assert.Equal(57.14f, grid.cellSize.x, 2);
        Assert.Equal(460f, grid.cellSize.y, 2);
    }

    [Fact]
    public void ThreeColumnsMakeThreeRows()
    {
        var grid = Grid(("m_IsColumn", true), ("m_Column", 3));
        // Seven cells in three columns need three rows, so both sides are (460 - 2 * 10) / 3 =
        // 146.67.
        Assert.Equal(146.67f, grid.cellSize.x, 2);
        Assert.Equal(146.67f, grid.cellSize.y, 2);
    }

    [Fact]
    public void ACountOfZeroOrLessCountsAsOne()
    {
        Assert.Equal(Grid().cellSize.y, Grid(("m_Row", 0)).cellSize.y);
        Assert.Equal(460f, Grid(("m_IsColumn", true), ("m_Column", -2)).cellSize.x, 2);
    }
}
