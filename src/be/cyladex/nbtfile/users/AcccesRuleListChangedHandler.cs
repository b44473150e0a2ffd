namespace be.cyladex.nbtfile.users
{
    /// <summary>
    /// Represent handler to subscribe on Acces Rule List changed event
    /// </summary>
    public delegate void AccesRuleListChangedHandler();
}
