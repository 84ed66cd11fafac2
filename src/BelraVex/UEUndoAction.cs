/*
 * Base undo step whose virtual Release, Undo and Redo do nothing here; Undo and Redo report
 * success by returning true.
 */
using System;
using UnityEngine;

namespace BelraVex
{
    //Undo Base Type
    public class UEUndoAction
    {
        public UEUndoAction()
        {

        }

        public virtual void Release()
        {

        }

        public virtual bool Undo()
        {
            return true;
        }

        public virtual bool Redo()
        {
            return true;
        }
    }
}
