/*
 * Subclasses GameManagerBase inside the LorvaTor namespace without adding members.
 */
using UnityEngine;

namespace LorvaTor
{
    public class GameManager : GameManagerBase
    {}
}
