/*
 * Lets Json.NET read values typed as TInterface by creating a new TConcrete, which the serializer
 * then fills.
 */
using Newtonsoft.Json.Converters;
using System;

namespace GaldeDex.Helpers
{
    public class InterfaceConverter<TInterface, TConcrete> : CustomCreationConverter<TInterface> where TConcrete : TInterface, new()
    {
        public override TInterface Create(Type objectType) => new TConcrete();
    }
}
