/*
 * Declares callback signatures for getting and setting a field on a transfer object and for
 * reading a value by property path. A further callback sets a context for a path and root item and
 * returns an IDisposable.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace GaldeDex.Data
{
    delegate object GetFieldValueDelegate(IDataTransferObject obj);
    delegate object GetValueDelegate(PropertyPath path);
    delegate void SetFieldValueDelegate(IDataTransferObject obj, object value);
    delegate IDisposable SetContextDelegate(PropertyPath path, object rootItem);
}
