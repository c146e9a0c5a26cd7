/*
 * Turns each editor action into a WPF command. Every class hands Execute to one EditorViewModel
 * method, and a few ask the view model for CanExecute. All of them share EditorCommand, which ties
 * CanExecuteChanged to CommandManager.RequerySuggested. WPF therefore asks CanExecute again after
 * input and focus changes, without the view model raising an event for each command. Page commands
 * take the clicked ImagePage as their parameter.
 */
using renriTix.Models;
using renriTix.Tools;
using System;
using System.Windows.Input;

namespace renriTix.ViewModels.Commands.EditorCommands
{
    public abstract class EditorCommand : ICommand
    {
        /// <summary>
        /// The one view model that this command instance acts on.
        /// </summary>
        protected readonly EditorViewModel viewModel;

        protected EditorCommand(EditorViewModel viewModel)
        {
            this.viewModel = viewModel;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        /// <summary>
        /// Makes WPF ask every command again, not only this one; needed when state changes without
        /// user input.
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Enabled by default; subclasses override this only where an action depends on state.
        /// </summary>
        public virtual bool CanExecute(object parameter)
        {
            return true;
        }

        public abstract void Execute(object parameter);
    }

    public class AddDocumentsCommand : EditorCommand
    {
        public AddDocumentsCommand(EditorViewModel viewModel) : base(viewModel) { }
        /// <summary>
        /// Being async void, Execute returns at the first await, and an exception from
        /// AddOtherDocuments is raised on the UI dispatcher rather than to the caller.
        /// </summary>
        public override async void Execute(object parameter) { await viewModel.AddOtherDocuments(); }
    }

    public class AddOpenedDocumentsCommand : EditorCommand
    {
        public AddOpenedDocumentsCommand(EditorViewModel viewModel) : base(viewModel) { }
        public override void Execute(object parameter) { viewModel.AddOpenedDocuments(); }
    }

    public class AddImagesCommand : EditorCommand
    {
        public AddImagesCommand(EditorViewModel viewModel) : base(viewModel) { }
        public override void Execute(object parameter) { viewModel.OpenAddImages(); }
    }

    public class AddBlankPageCommand : EditorCommand
    {
        public AddBlankPageCommand(EditorViewModel viewModel) : base(viewModel) { }
        /// <summary>
        /// A blank page needs at least one page present; with none the command stays disabled.
        /// </summary>
        public override bool CanExecute(object parameter) { return viewModel.ImagePages.Count > 0; }
        public override void Execute(object parameter) { viewModel.OpenAddBlankPage(); }
    }

    public class SaveIndividualPageCommand : EditorCommand
    {
        public SaveIndividualPageCommand(EditorViewModel viewModel) : base(viewModel) { }
        /// <summary>
        /// The parameter is cast directly, so a binding that passes anything but an ImagePage
        /// throws InvalidCastException, while null passes the cast.
        /// </summary>
        public override void Execute(object parameter) { viewModel.SaveIndividualPage((ImagePage)parameter); }
    }

    public class RotatePageLeftCommand : EditorCommand
    {
        public RotatePageLeftCommand(EditorViewModel viewModel) : base(viewModel) { }
        public override void Execute(object parameter) { viewModel.RotatePageLeft((ImagePage)parameter); }
    }

    public class RotatePageRightCommand : EditorCommand
    {
        public RotatePageRightCommand(EditorViewModel viewModel) : base(viewModel) { }
        public override void Execute(object parameter) { viewModel.RotatePageRight((ImagePage)parameter); }
    }

    public class DeletePageCommand : EditorCommand
    {
        public DeletePageCommand(EditorViewModel viewModel) : base(viewModel) { }
        public override void Execute(object parameter) { viewModel.DeletePage((ImagePage)parameter); }
    }

    public class MovePageCommand : EditorCommand
    {
        public MovePageCommand(EditorViewModel viewModel) : base(viewModel) { }
        public override void Execute(object parameter) { viewModel.MovePageToSpecifiedPosition((ImagePage)parameter); }
    }

    public class RotateAllPagesLeftCommand : EditorCommand
    {
        public RotateAllPagesLeftCommand(EditorViewModel viewModel) : base(viewModel) { }
        public override void Execute(object parameter) { viewModel.RotateAllPagesLeft(); }
    }

    public class RotateAllPagesRightCommand : EditorCommand
    {
        public RotateAllPagesRightCommand(EditorViewModel viewModel) : base(viewModel) { }
        public override void Execute(object parameter) { viewModel.RotateAllPagesRight(); }
    }

    public class DeleteAllPagesCommand : EditorCommand
    {
        public DeleteAllPagesCommand(EditorViewModel viewModel) : base(viewModel) { }
        public override void Execute(object parameter) { viewModel.DeleteAllPages(); }
    }

    public class GenerateDocumentCommand : EditorCommand
    {
        public GenerateDocumentCommand(EditorViewModel viewModel) : base(viewModel) { }
        /// <summary>
        /// Disabled while CanGenerate answers false; the answer is refreshed on each requery.
        /// </summary>
        public override bool CanExecute(object parameter) { return viewModel.CanGenerate(); }
        public override void Execute(object parameter) { viewModel.GenerateDocument(); }
    }

    public class GenerateJpegImagesCommand : EditorCommand
    {
        public GenerateJpegImagesCommand(EditorViewModel viewModel) : base(viewModel) { }
        /// <summary>
        /// The Jpeg and Png commands differ only in the EditorImageFormats value passed.
        /// </summary>
        public override void Execute(object parameter) { viewModel.GenerateImages(EditorImageFormats.Jpeg); }
    }

    public class GeneratePngImagesCommand : EditorCommand
    {
        public GeneratePngImagesCommand(EditorViewModel viewModel) : base(viewModel) { }
        public override void Execute(object parameter) { viewModel.GenerateImages(EditorImageFormats.Png); }
    }

    public class UndoCommand : EditorCommand
    {
        public UndoCommand(EditorViewModel viewModel) : base(viewModel) { }
        /// <summary>
        /// Undo and Redo stay disabled while CanUndo or CanRedo answers false.
        /// </summary>
        public override bool CanExecute(object parameter) { return viewModel.CanUndo(); }
        public override void Execute(object parameter) { viewModel.Undo(); }
    }

    public class RedoCommand : EditorCommand
    {
        public RedoCommand(EditorViewModel viewModel) : base(viewModel) { }
        public override bool CanExecute(object parameter) { return viewModel.CanRedo(); }
        public override void Execute(object parameter) { viewModel.Redo(); }
    }

    public class ExitCommand : EditorCommand
    {
        public ExitCommand(EditorViewModel viewModel) : base(viewModel) { }
        public override void Execute(object parameter) { viewModel.Exit(); }
    }
}
