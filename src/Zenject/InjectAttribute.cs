using ModestTree;
using ModestTree.Util;

namespace Zenject
{
    /// <summary>
    /// Unlike the base attribute, this one may also mark a constructor, or a method (the rewrite marks its
    /// Construct methods; the container calls them after the fields).
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Constructor | System.AttributeTargets.Method | System.AttributeTargets.Parameter | System.AttributeTargets.Property | System.AttributeTargets.Field, AllowMultiple = false)]
    public class InjectAttribute : InjectAttributeBase
    {
        /// <summary>
        /// IsOptional stays false here, so the dependency is required.
        /// </summary>
        public InjectAttribute(string identifier)
        {
            Identifier = identifier;
        }

        /// <summary>
        /// Identifier stays null here, so only the source type narrows the lookup.
        /// </summary>
        public InjectAttribute(InjectSources sourceType)
        {
            SourceType = sourceType;
        }

        public InjectAttribute(string identifier, InjectSources sourceType)
        {
            Identifier = identifier;
            SourceType = sourceType;
        }

        /// <summary>
        /// Identifier stays null and SourceType keeps the default value of InjectSources.
        /// </summary>
        public InjectAttribute()
        {
        }
    }
}
