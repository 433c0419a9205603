/*
 * Base for injection attributes. It holds the optional flag, the identifier and the source, which
 * only subclasses can set.
 */
using ModestTree;
using ModestTree.Util;

namespace Zenject
{
    /// <summary>
    /// Allowed once on a parameter, property or field.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Parameter | System.AttributeTargets.Property | System.AttributeTargets.Field, AllowMultiple = false)]
    public abstract class InjectAttributeBase : PreserveAttribute
    {
        protected InjectAttributeBase()
        {
        }

        /// <summary>
        /// False unless a subclass sets it.
        /// </summary>
        public bool IsOptional { get; protected set; }

        public string Identifier { get; protected set; }

        public InjectSources SourceType { get; protected set; }
    }
}
