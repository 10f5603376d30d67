namespace PrireVik.AMI.Tools.BulkLoader
{
    /// <summary>
    /// Handler for the activity task end event.
    /// </summary>
    /// <param name="eventArgs">Event data.</param>
    public delegate void TaskEndEventHandler(TaskEndEventArgs eventArgs);

    /// <summary>
    /// Handler for the activity task progress event.
    /// </summary>
    /// <param name="eventArgs">Event data.</param>
    public delegate void TaskProgressEventHandler(TaskProgessEventArgs eventArgs);

    /// <summary>
    /// Handler for the activity task start event.
    /// </summary>
    /// <param name="eventArgs">Event data.</param>
    public delegate void TaskStartEventHandler(TaskStartEventArgs eventArgs);

}
