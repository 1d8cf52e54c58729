namespace galvato
{
    /// <summary>
    /// Which hives RegistrySettings reads, and in which order.
    /// </summary>
    public enum RegistryRetrieveMode
    {
        CurrentUser,
        CurrentUserToLocalMachine,
        LocalMachine,
        LocalMachineToCurrentUser
    }

    /// <summary>
    /// Registry value kinds flattened to the three groups RegistrySettings converts.
    /// </summary>
    public enum RegistryFlattenedValueKind
    {
        String,
        Int,
        Binary
    }
}
