/*
 * An exception carrying a face template that only code in this assembly can set.
 */
namespace BCAAdapter
{
    public partial class PabeDuplicateEnrollmentException : PabeWrapperException
    {
        public FaceTemplate Template
        {
            get => this.m_template;
            internal set => this.m_template = value;
        }

        private FaceTemplate m_template;
    }
}
