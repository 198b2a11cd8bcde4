namespace sb_manager
{
    /// <summary>
    /// What a link_item reports through item_event_occur.
    /// </summary>
    public enum LINK_ITEM_EVENT
    {
        Start,
        Stop,
        Delete,
        Download,
        Upload
    }
}
