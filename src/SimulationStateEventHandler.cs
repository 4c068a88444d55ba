namespace torneTec.SystemDesk.Components.SimulatorControl
{
    /// <summary>
    /// Called several times with different notify classes. You can see what cyclic notification is called by the messages.
    /// </summary>
    public delegate void SimulationStateEventHandler();
}
