namespace Mediachase.MetaDataPlus
{
    using System;

    /// <summary>
    /// Represents a MetaDataPlus generic exception
    /// </summary>
    [Serializable]
    public class MetaDataPlusException : Exception
    {
        /// <summary>Initializes a new instance of the <see cref="MetaDataPlusException"></see> class.</summary>
        public MetaDataPlusException() {}

        /// <summary>Initializes a new instance of the <see cref="MetaDataPlusException"></see> class.</summary>
        /// <param name="message">The message that describes the error.</param>
        public MetaDataPlusException(string message) : base(message) { }

        /// <summary>Initializes a new instance of the <see cref="MetaDataPlusException"></see> class.</summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="inner">The exception that is the cause of the current exception. </param>
        public MetaDataPlusException(string message, Exception inner) : base(message, inner) { }

        /// <summary>Initializes a new instance of the <see cref="MetaDataPlusException"></see> class with serialized data.</summary>
        /// <param name="info">The object that holds the serialized object data.</param>
        /// <param name="context">The contextual information about the source or destination.</param>
        protected MetaDataPlusException(
        System.Runtime.Serialization.SerializationInfo info,
        System.Runtime.Serialization.StreamingContext context)
        : base(info, context) {}
    }

    /// <summary>
    /// Thrown when a property is accessed on a MetaObject object that represents a deleted object.
    /// </summary>
    [Serializable]
    public class DeletedObjectInaccessibleException : MetaDataPlusException
    {
        /// <summary>Initializes a new instance of the <see cref="DeletedObjectInaccessibleException"></see> class.</summary>
        public DeletedObjectInaccessibleException() {}

        /// <summary>Initializes a new instance of the <see cref="DeletedObjectInaccessibleException"></see> class.</summary>
        /// <param name="message">The message that describes the error.</param>
        public DeletedObjectInaccessibleException(string message) : base(message) { }

        /// <summary>Initializes a new instance of the <see cref="DeletedObjectInaccessibleException"></see> class.</summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="inner">The exception that is the cause of the current exception. </param>
        public DeletedObjectInaccessibleException(string message, Exception inner) : base(message, inner) { }

        /// <summary>Initializes a new instance of the <see cref="DeletedObjectInaccessibleException"></see> class with serialized data.</summary>
        /// <param name="info">The object that holds the serialized object data.</param>
        /// <param name="context">The contextual information about the source or destination.</param>
        protected DeletedObjectInaccessibleException(
        System.Runtime.Serialization.SerializationInfo info,
        System.Runtime.Serialization.StreamingContext context)
        : base(info, context) {}
    }

    /// <summary>
    /// Thrown when an incorrect type of value is passed to property
    /// </summary>
    [Serializable]
    public class IncorrectValueTypeException : MetaDataPlusException
    {
        /// <summary>Initializes a new instance of the <see cref="IncorrectValueTypeException"></see> class.</summary>
        public IncorrectValueTypeException() {}

        /// <summary>Initializes a new instance of the <see cref="IncorrectValueTypeException"></see> class.</summary>
        /// <param name="message">The message that describes the error.</param>
        public IncorrectValueTypeException(string message) : base(message) { }

        /// <summary>Initializes a new instance of the <see cref="IncorrectValueTypeException"></see> class.</summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="inner">The exception that is the cause of the current exception. </param>
        public IncorrectValueTypeException(string message, Exception inner) : base(message, inner) { }

        /// <summary>Initializes a new instance of the <see cref="IncorrectValueTypeException"></see> class with serialized data.</summary>
        /// <param name="info">The object that holds the serialized object data.</param>
        /// <param name="context">The contextual information about the source or destination.</param>
        protected IncorrectValueTypeException(
        System.Runtime.Serialization.SerializationInfo info,
        System.Runtime.Serialization.StreamingContext context)
        : base(info, context) {}
    }

    /// <summary>
    /// Thrown when an empty value is passed to MetaDictionary property
    /// </summary>
    [Serializable]
    public class IncorrectDictionaryItemException : MetaDataPlusException
    {
        /// <summary>Initializes a new instance of the <see cref="IncorrectDictionaryItemException"></see> class.</summary>
        public IncorrectDictionaryItemException() {}

        /// <summary>Initializes a new instance of the <see cref="IncorrectDictionaryItemException"></see> class.</summary>
        /// <param name="message">The message that describes the error.</param>
        public IncorrectDictionaryItemException(string message) : base(message) { }

        /// <summary>Initializes a new instance of the <see cref="IncorrectDictionaryItemException"></see> class.</summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="inner">The exception that is the cause of the current exception. </param>
        public IncorrectDictionaryItemException(string message, Exception inner) : base(message, inner) { }

        /// <summary>Initializes a new instance of the <see cref="IncorrectDictionaryItemException"></see> class with serialized data.</summary>
        /// <param name="info">The object that holds the serialized object data.</param>
        /// <param name="context">The contextual information about the source or destination.</param>
        protected IncorrectDictionaryItemException(
        System.Runtime.Serialization.SerializationInfo info,
        System.Runtime.Serialization.StreamingContext context)
        : base(info, context) {}
    }
}
