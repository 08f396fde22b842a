/*
 * Immutable pair of a TreeNodeType and an arbitrary object, set only by the constructor and read
 * through get-only properties; a default value holds null.
 */
using System;

namespace Zenmelor.Utils
{
    struct TreeNodeTag
    {
        private TreeNodeType type;
        private object component;

        public TreeNodeType Type
        {
            get { return this.type; }
        }

        public object Component
        {
            get { return this.component; }
        }

        // Konstruktor
        public TreeNodeTag(TreeNodeType type, object component)
        {
            this.type = type;
            this.component = component;
        }
    }
}
