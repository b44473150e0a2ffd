/*
 * Declares four exception types that carry no message or data of their own; each has only a
 * parameterless constructor, so the type itself is the signal.
 */
using System;

namespace be.cyladex.prosoft.avsoft.exceptions
{
    internal class InvalidCharacterException : Exception
    {
        public InvalidCharacterException() { }
    }

    internal class InvalidTranslationDataException : Exception
    {
        public InvalidTranslationDataException() { }
    }

    internal class InvalidFeedBackCodeData : Exception
    {
        public InvalidFeedBackCodeData() { }
    }

    internal class InvalidDelimiterDataException : Exception
    {
        public InvalidDelimiterDataException() { }
    }
}
