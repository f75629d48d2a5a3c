// Stand-in for the LLBLGen Pro runtime, which no registry here serves; written from this project's calls.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace SD.LLBLGen.Pro.ORMSupportClasses
{
    public class EntityFields2 : IEntityFields2
    {
        private readonly EntityField2[] _fields;

        public EntityFields2(EntityField2[] fields)
        {
            _fields = fields;
            for (int index = 0; index < fields.Length; index++)
            {
                fields[index].FieldIndex = index;
            }
        }

        public IEntityField2 this[int fieldIndex]
        {
            get { return _fields[fieldIndex]; }
        }

        public IEntityField2 this[string fieldName]
        {
            get { return _fields.FirstOrDefault(field => field.Name == fieldName); }
        }

        public IEnumerator<IEntityField2> GetEnumerator()
        {
            return ((IEnumerable<IEntityField2>)_fields).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
