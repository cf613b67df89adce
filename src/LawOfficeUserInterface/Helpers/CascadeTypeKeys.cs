namespace LawOfficeUserInterface.Helpers
{
    /// <summary>
    /// Par de um tipo de cascade com os registros de um controle nele (CascadeUpdater.CleanAllBySender).
    /// </summary>
    internal class CascadeTypeKeys<TCascade, TKeys>
    {
        public CascadeTypeKeys(TCascade cascade, TKeys keys)
        {
            Cascade = cascade;
            Keys = keys;
        }

        public TCascade Cascade { get; private set; }

        public TKeys Keys { get; private set; }
    }
}
