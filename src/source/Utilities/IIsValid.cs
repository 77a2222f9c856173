namespace PRINOLOR.Utilities
{
    /// <summary>
    /// Implemented by objects that can report whether their state is valid
    /// </summary>
    public interface IIsValid
    {
        /// <summary>
        /// Return whether the instance is valid or not
        /// </summary>
        bool IsValid();

        /// <summary>
        /// Return whether the instance is valid or not, giving the reason through <c>reason</c> when it is not
        /// </summary>
        /// <param name="reason">Receives the reason the instance is not valid. <c>null</c> if no reason is needed.</param>
        bool IsValid(IIsValidFailure reason);
    }
}
