namespace be.cyladex.prosoft.forms.gui
{
    /// <summary>
    /// Parent options FormGuiItem gives its function selector (parent function 1000) for a motor
    /// button: the selector offers the motor functions under option 4 ("mFnc=4").
    /// </summary>
    public enum FunctionGroup : byte
    {
        Motor = 4,
        GroupMotor = 4
    }
}
