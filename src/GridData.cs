/*
 * Serializable description of one board cell. It holds a base type, one active modifier with an
 * integer payload, and one passive modifier with its own payload. A new instance is a normal grid
 * with no modifiers and zero data.
 */
using UnityEngine;

[System.Serializable]
public class GridData
{
    public enum GridType
    {
        NORMAL_GRID,
        NULL_GRID,
    }
    public enum GridModType
    {
        NO_GRIDMOD,
        FROSTED_GRID,
        LOCKED_GRID,
    }
    public enum GridPassiveModType
    {
        NO_PASSIVE_GRIDMOD,
        BACKPLANE_GRID,
        PORTAL_GRID,
    }

    public GridData()
    {
        this.gridType = GridType.NORMAL_GRID;
        this.gridModType = GridModType.NO_GRIDMOD;
        this.gridModData = 0;
        this.gridPassiveModType = GridPassiveModType.NO_PASSIVE_GRIDMOD;
        this.gridPassiveModData = 0;
    }
    /// <summary>
    /// Every field is overwritten. Calling with just a type therefore also resets both modifiers to
    /// none and their data to 0, rather than keeping earlier values.
    /// </summary>
    public void SetGridData(GridType gtype, GridModType gmodtype = GridModType.NO_GRIDMOD, int gmoddata = 0, GridPassiveModType gimod = GridPassiveModType.NO_PASSIVE_GRIDMOD, int gimoddata = 0)
    {
        this.gridType = gtype;

        this.gridModType = gmodtype;
        this.gridModData = gmoddata;

        this.gridPassiveModType = gimod;
        this.gridPassiveModData = gimoddata;
    }


    /// <summary>
    /// The meaning of the two data integers depends on the modifier type beside them.
    /// </summary>
    public GridType gridType;
    public GridModType gridModType;
    public int gridModData;
    public GridPassiveModType gridPassiveModType;
    public int gridPassiveModData;
};
