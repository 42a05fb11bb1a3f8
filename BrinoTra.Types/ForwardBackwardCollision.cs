/*
 * An exception with no message or data; only its type signals the condition.
 */
namespace BrinoTra.Types {
    using System;

    [Serializable]
    public class ForwardBackwardCollision : Exception {
        public ForwardBackwardCollision() {}
    }
}
