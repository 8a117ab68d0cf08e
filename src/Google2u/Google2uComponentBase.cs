/*
 * Base component with empty virtual hooks for adding a row of strings and for clearing data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Google2u
{
   public class Google2uComponentBase : MonoBehaviour
   {
      public virtual void AddRowGeneric(List<String> input)
      {
      }

      public virtual void Clear() { }
   }
}
