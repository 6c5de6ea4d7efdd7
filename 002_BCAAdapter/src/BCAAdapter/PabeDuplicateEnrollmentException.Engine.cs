namespace BCAAdapter
{
    public partial class PabeDuplicateEnrollmentException
    {
        /// <summary>
        /// Keeps the template next to the base exception's code and message.
        /// </summary>
        internal PabeDuplicateEnrollmentException(uint error, string message, FaceTemplate template) : base(error, message)
        {
            Template = template;
        }
    }
}
