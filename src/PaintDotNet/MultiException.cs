/*
 * Exception that carries a list of inner exceptions. Every public constructor funnels into the
 * message-and-sequence constructor, which copies the sequence into an array and gives its first
 * item to the base class as InnerException. InnerExceptions yields the stored array lazily.
 * ToString prints the type and message, then each inner exception under a numbered divider, then
 * the outer stack trace.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using PaintDotNet.Collections;

namespace PaintDotNet
{
    [System.Serializable]
    public sealed class MultiException
        : System.Exception
    {
        private const string defaultMessage = "Multiple exceptions";
        private readonly System.Exception[] innerExceptions;

        public IEnumerable<System.Exception> InnerExceptions
        {
            get
            {
                // The serialization constructor does not assign the field, so it can be null here;
                // the getter then yields nothing.
                if (innerExceptions != null)
                {
                    for (int i = 0; i < innerExceptions.Length; ++i)
                    {
                        yield return innerExceptions[i];
                    }
                }
            }
        }

        public MultiException()
            : this((string)null)
        {
        }

        public MultiException(string message)
            : this(message, System.Array.Empty<System.Exception>())
        {
        }

        public MultiException(string message, System.Exception innerException)
            : this(message, new System.Exception[] { innerException })
        {
        }

        public MultiException(IEnumerable<System.Exception> innerExceptions)
            : this(null, innerExceptions)
        {
        }

        public MultiException(params System.Exception[] innerExceptions)
            : this(null, innerExceptions)
        {
        }

        public MultiException(string message, params System.Exception[] innerExceptions)
            : this(message, (IEnumerable<System.Exception>)innerExceptions)
        {
        }

        /// <summary>
        /// A null message falls back to "Multiple exceptions". With an empty sequence
        /// FirstOrDefault gives null, so the base InnerException is null. A null sequence makes
        /// FirstOrDefault throw before the body runs.
        /// </summary>
        public MultiException(string message, IEnumerable<System.Exception> innerExceptions)
            : base(message ?? defaultMessage, innerExceptions.FirstOrDefault())
        {
            if (innerExceptions.AnyNull())
            {
                throw new System.ArgumentNullException();
            }

            this.innerExceptions = innerExceptions.ToArrayEx();
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendFormat("{0}: {1}{2}",
                GetType().FullName,
                this.Message.SelectIfNull(string.Empty),
                System.Environment.NewLine);

            for (int i = 0; i < innerExceptions.Length; ++i)
            {
                System.Exception ex = innerExceptions[i];

                // The index is zero-based while the count is not: three exceptions print "--- 0 of
                // 3 ---" through "--- 2 of 3 ---".
                sb.AppendFormat(
                    "--- {0} of {1} ---{2}{3}{4}",
                    i, innerExceptions.Length, 
                    System.Environment.NewLine,
                    ex.ToString(),
                    System.Environment.NewLine);
            }

            sb.Append("Outer stack trace: " + this.StackTrace + System.Environment.NewLine);

            return sb.ToString();
        }

        private MultiException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
