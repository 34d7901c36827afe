/*
 * Declares the handler shape for an event that hands a Version to subscribers.
 */
using System;

namespace iTransGo.Helpers
{
    public delegate void NewVersionEventHandle(object sender, Version args);
}
