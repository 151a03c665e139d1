using UnityEngine;

/// <summary>
/// Interface implemented by tiles that are hosted by a <see cref="dfControl.IsVirtual"/>
/// scrolling control
/// </summary>
public interface IDFVirtualScrollingTile
{

    /// <summary>
    /// Returns the index of the item within the virtualized list of items 
    /// that is currently being displayed by this tile.
    /// </summary>
    int VirtualScrollItemIndex { get; set; }

    /// <summary>
    /// Notifies the tile that it is being re-bound to a different value from the 
    /// virtualized list of items being displayed by the parent control
    /// </summary>
    /// <param name="backingListItem">The backing list value for the new list item that this tile is being bound to</param>
    void OnScrollPanelItemVirtualize( object backingListItem );

    /// <summary>
    /// Returns the dfPanel that implements this item within the scrolling
    /// list.
    /// </summary>
    dfPanel GetDfPanel();

}
