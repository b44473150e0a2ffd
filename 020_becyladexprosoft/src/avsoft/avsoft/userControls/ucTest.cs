namespace be.cyladex.prosoft.avsoft.avsoft.userControls {
    /// <summary>
    /// Raised when the ucTest control is clicked, passing the control itself.
    /// </summary>
    public delegate void SerialTesterClickEventHandler(ucTest sender);
}
