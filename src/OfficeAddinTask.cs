/*
 * Wraps an action in a task that carries a caller-given name and a fresh Guid key, assigned at
 * construction, to tell tasks apart.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;

namespace galvato.MicrosoftOfficeAddin
{
    internal class OfficeAddinTask : Task
    {
        public OfficeAddinTask(string name, Action action)
            : base(action)
        {
            this.Key = Guid.NewGuid();
            this.Name = name;
        }

        public Guid Key { get; protected set; }

        public string Name { get; protected set; }
    }
}
