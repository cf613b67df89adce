namespace LawOfficeUserInterface.Helpers
{
    /// <summary>
    /// Par de um tipo de cascade com os registros de um controle nele (CascadeUpdater.CleanAllBySender).
    /// </summary>
    internal class d<TCascade, TControls>
    {
        public d(TCascade cascade, TControls controls)
        {
            Cascade = cascade;
            Controls = controls;
        }

        public TCascade Cascade { get; private set; }

        public TControls Controls { get; private set; }
    }
}
