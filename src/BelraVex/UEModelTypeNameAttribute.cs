/*
 * Attribute holding one UEMODEL_TYPE given to its constructor, read back through the ModelTypeName
 * property.
 */
using System;

namespace BelraVex
{
    public class UEModelTypeNameAttribute : Attribute
    {
        private UEMODEL_TYPE _modeltype;
        public UEModelTypeNameAttribute(UEMODEL_TYPE type)
        {
            _modeltype = type;
        }

        public UEMODEL_TYPE ModelTypeName
        {
            get { return _modeltype; }
        }
    }
}
