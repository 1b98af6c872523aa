/*
 * Declares the callback signature used to resolve one key and value pair during fight import.
 */
using System.Collections.Generic;
using GaldeDex.Data;
using GaldeDex.DataObjects.Model;
using GaldeDex.Model;

namespace GaldeDex.Activities.Fight.Model.Import
{
    delegate void ResolverDelegate(string key, string value, Dictionary<string, string> resolved);
}
