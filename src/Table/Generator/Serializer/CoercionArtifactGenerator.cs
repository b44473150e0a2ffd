/*
 * Decorates another artifact generator: it builds the artifact first, then passes the table, that
 * artifact and the input to a coercion function, and the function's result replaces the artifact.
 */
using System;
using be.cyladex.nbtbase.interfaces;

namespace Table.Generator.Serializer
{
public class CoercionArtifactGenerator<T, U, I> : ITableArtifactGeneratorT<T, U, I>
    {
        private readonly Func<U, T, I, T> _coercionFunction;
        private readonly ITableArtifactGeneratorT<T, U, I> _instance;

        public CoercionArtifactGenerator(Func<U, T, I, T> coercionFunction, ITableArtifactGeneratorT<T, U, I> generator)
        {
            _instance = generator;
            _coercionFunction = coercionFunction;
        }

        public T GetArtifact(U table, I inputInterface)
        {
            T artifact = _instance.GetArtifact(table, inputInterface);

            // Arguments go in the order table, artifact, input, matching Func<U, T, I, T>.
            return _coercionFunction.Invoke(table, artifact, inputInterface);
        }
    }
}
