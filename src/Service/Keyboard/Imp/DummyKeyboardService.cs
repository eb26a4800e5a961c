/*
 * Keyboard service that only tracks a height: Open sets it to 500 and Close sets it to 0.
 */
using System;

namespace Assets.Scripts.Service.Keyboard.Imp
{
    public class DummyKeyboardService : IKeyboardService
    {
        public float Height { get; private set; }
        /// <summary>
        /// The 0.1 threshold treats tiny float heights as hidden.
        /// </summary>
        public bool Visible { get { return Math.Abs(Height) > 0.1f; } }

        public void Open()
        {
            Height = 500;
        }

        public void Close()
        {
            Height = 0;
        }

        public string Text { get; set; }
    }
}
