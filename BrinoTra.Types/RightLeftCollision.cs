/*
 * Empty Exception subclass; only its type distinguishes it from Exception.
 */
using System;

namespace BrinoTra.Types
{
    public class RightLeftCollision:Exception
    {
    }
}
