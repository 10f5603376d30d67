namespace PrireVik.AMI.Tools.BulkLoader
{
    /// <summary>
    /// Handler for the activity end event.
    /// </summary>
    /// <param name="eventArgs">Event data.</param>
    public delegate void ActivityEndEventHandler(ActivityEndEventArgs eventArgs);

    /// <summary>
    /// Handler for the activity start event.
    /// </summary>
    /// <param name="eventArgs">Event data.</param>
    public delegate void ActivityStartEventHandler(ActivityStartEventArgs eventArgs);

}
