namespace RadioTvModel.ViewModels
{
    /// <summary>
    /// Wraps a single model object; Reload swaps it in place without notifying bindings.
    /// </summary>
    public class BaseViewModel<T> : BaseViewModel
    {
        public BaseViewModel(T model)
        {
            Model = model;
        }

        public T Model { get; protected set; }

        public virtual void Reload(T model)
        {
            Model = model;
        }
    }
}
