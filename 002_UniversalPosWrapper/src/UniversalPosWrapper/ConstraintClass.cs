/*
 * Bundles a set of list items the user may choose from with a flag saying whether cancelling is
 * allowed. It does no XML work of its own.
 */
using System.Collections.Generic;
using TCoreLib;
using UniversalPosReloaded;

namespace UniversalPosWrapper
{
    public class ConstraintClass
    {
        private List<IListViewItem> m_PossibleElements;

        /// <summary>
        /// The getter creates an empty list when the backing field is null, so assigning null, as
        /// the parameterless constructor does, still gives an empty list on the next read. A list
        /// passed in is stored by reference, not copied.
        /// </summary>
        public List<IListViewItem> PossibleElements
        {
            get
            {
                if (m_PossibleElements == null)
                {
                    m_PossibleElements = new List<IListViewItem>();
                }
                return m_PossibleElements;
            }
            set
            {
                m_PossibleElements = value;
            }
        }

        public bool CancelAllowed
        {
            get
            {
                return m_CancelAllowed;
            }
            set
            {
                m_CancelAllowed = value;
            }
        }

        /// <summary>
        /// The initializer is true, but the parameterless constructor then sets false, so a
        /// default-built instance does not allow cancelling.
        /// </summary>
        private bool m_CancelAllowed = true;

        public ConstraintClass()
        {
            PossibleElements = null;
            CancelAllowed = false;
        }

        public ConstraintClass(List<IListViewItem> possiblearticles, bool cancelallowed)
        {
            PossibleElements = possiblearticles;
            CancelAllowed = cancelallowed;
        }
    }
}
