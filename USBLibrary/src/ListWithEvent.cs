/*
 * An ArrayList that raises Changed after each Add call, once the item is stored, so handlers
 * already see the new item.
 */
using System;
using System.Collections;

namespace USBLibrary
{
    public class ListWithEvent : ArrayList
    {
        //Fires an event when added to.
        public event EventHandler Changed;

        //Constructor
        public ListWithEvent()
        {
        }

        protected virtual void OnChanged(EventArgs e)
        {
            // With no subscribers Changed is null, so the check avoids a NullReferenceException.
            if (Changed != null)
            {
                Changed(this, e);
            }
        }

        public override int Add(object value)
        {
            int result = base.Add(value);
            OnChanged(EventArgs.Empty);
            return result;
        }
    }
}
