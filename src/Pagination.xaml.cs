/*
 * Builds a row of numbered page buttons plus first, previous, next and last buttons for a paged
 * list. Each change to Pages, CurrentPage, NumberOfDisplayedPages or PageCommand calls Update,
 * which clears the stack panel and recreates the numbered buttons around the current page. Every
 * button only executes PageCommand with a page number. The control never sets CurrentPage itself,
 * so the command's handler has to update CurrentPage for the highlight and the window to move.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Wpf.Controls;

public partial class Pagination : UserControl
{
    public Pagination()
    {
        InitializeComponent();
    }

    /// <summary>
    /// With both Pages and CurrentPage at their default of 1, Update hides all four navigation
    /// buttons and adds no numbered ones.
    /// </summary>
    public static readonly DependencyProperty PagesProperty = DependencyProperty.Register(
        nameof(Pages),
        typeof(int),
        typeof(Pagination),
        new PropertyMetadata(1, OnPagesChanged)
    );
    public static readonly DependencyProperty CurrentPageProperty = DependencyProperty.Register(
        nameof(CurrentPage),
        typeof(int),
        typeof(Pagination),
        new PropertyMetadata(1, OnCurrentPageChanged)
    );
    public static readonly DependencyProperty NumberOfDisplayedPagesProperty = DependencyProperty.Register(
        nameof(NumberOfDisplayedPages),
        typeof(int),
        typeof(Pagination),
        new PropertyMetadata(5, OnNumberOfDisplayedPagesChanged)
    );
    /// <summary>
    /// Neither style property has a changed callback, so a new style reaches only the buttons
    /// created by the next Update.
    /// </summary>
    public static readonly DependencyProperty ButtonStyleProperty = DependencyProperty.Register(
        nameof(ButtonStyle),
        typeof(Style),
        typeof(Pagination),
        new PropertyMetadata(null)
    );
    public static readonly DependencyProperty ActiveButtonStyleProperty = DependencyProperty.Register(
        nameof(ActiveButtonStyle),
        typeof(Style),
        typeof(Pagination),
        new PropertyMetadata(null)
    );
    public static readonly DependencyProperty PageCommandProperty = DependencyProperty.Register(
        nameof(PageCommand),
        typeof(ICommand),
        typeof(Pagination),
        new PropertyMetadata(null, OnPageCommandChanged)
    );

    public bool ShowFirstButton { get; set; }
    public bool ShowLastButton { get; set; }
    public bool ShowPreviousButton { get; set; }

    public bool ShowNextButton { get; set; }

    public bool ShowLeftDots { get; set; }
    public bool ShowRightDots { get; set; }

    public int Pages
    {
        get => (int)GetValue(PagesProperty);
        set => SetValue(PagesProperty, value);
    }

    private static void OnPagesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var pagination = (Pagination)d;
        pagination.Update();
    }

    public int CurrentPage
    {
        get => (int)GetValue(CurrentPageProperty);
        set => SetValue(CurrentPageProperty, value);
    }

    private static void OnCurrentPageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var pagination = (Pagination)d;
        pagination.Update();
    }

    public int NumberOfDisplayedPages
    {
        get => (int)GetValue(NumberOfDisplayedPagesProperty);
        set => SetValue(NumberOfDisplayedPagesProperty, value);
    }

    /// <summary>
    /// Only odd counts are accepted, so the current page can sit in the middle with equal pages on
    /// either side; an even value throws. An odd value rebuilds the buttons.
    /// </summary>
    private static void OnNumberOfDisplayedPagesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (e.NewValue is int value)
        {
            if (value % 2 == 0)
            {
                throw new ArgumentException("NumberOfDisplayedPages property on Pagination must be an odd number!");
            }
        }
        ((Pagination)d).Update();
    }

    public Style ButtonStyle
    {
        get => (Style)GetValue(ButtonStyleProperty);
        set => SetValue(ButtonStyleProperty, value);
    }

    public Style ActiveButtonStyle
    {
        get => (Style)GetValue(ActiveButtonStyleProperty);
        set => SetValue(ActiveButtonStyleProperty, value);
    }

    public ICommand? PageCommand
    {
        get => (ICommand)GetValue(PageCommandProperty);
        set => SetValue(PageCommandProperty, value);
    }

    private static void OnPageCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var pagination = (Pagination)d;
        pagination.Update();
    }

    private void Update()
    {
        // Without a command nothing is built, so the control stays empty until PageCommand is set;
        // that property's callback then runs Update.
        if (PageCommand is null)
        {
            return;
        }

        // Numbered buttons are recreated from scratch on every call, so none of them keep state
        // between updates.
        paginationStackPanel.Children.Clear();

        // The window shows NumberOfDisplayedPages buttons, or every page when there are fewer
        // pages than that.
        var displayedPages = NumberOfDisplayedPages > Pages ? Pages : NumberOfDisplayedPages;
        var firstPageToDisplay = 1;

        // Only a full window is shifted; a shorter one starts at page 1 and already shows all
        // pages. The boundaries keep the current page centred while clamping at both ends: with
        // Pages 10 and NumberOfDisplayedPages 5, lowerBoundary is 3 and upperBoundary is 8, so
        // page 2 shows 1–5, page 9 shows 6–10 and page 5 shows 3–7.
        if (displayedPages == NumberOfDisplayedPages)
        {
            var lowerBoundary = NumberOfDisplayedPages / 2 + 1;
            var upperBoundary = Pages - NumberOfDisplayedPages / 2;

            if (CurrentPage < lowerBoundary)
            {
                firstPageToDisplay = 1;
            }
            else if (CurrentPage > upperBoundary)
            {
                firstPageToDisplay = Pages - NumberOfDisplayedPages + 1;
            }
            else
            {
                firstPageToDisplay = CurrentPage - NumberOfDisplayedPages / 2;
            }
        }

        // First and last appear only when the window leaves out page 1 or the final page, while
        // previous and next follow the current page. For the window 6–10 of 10 pages, 6 + 5 <= 10
        // is false, so last is hidden.
        firstButton.Visibility = ConvertToVisibility(firstPageToDisplay > 1);
        previousButton.Visibility = ConvertToVisibility(CurrentPage > 1);
        nextButton.Visibility = ConvertToVisibility(CurrentPage < Pages);
        lastButton.Visibility = ConvertToVisibility(firstPageToDisplay + displayedPages <= Pages);

        // A single page gets no numbered button, although the panel has already been cleared.
        if (Pages == 1)
        {
            return;
        }

        for (var index = 0; index < displayedPages; index++)
        {
            var pageNumber = index + firstPageToDisplay;
            // Each button passes its own page number to PageCommand, and the one equal to
            // CurrentPage gets ActiveButtonStyle.
            paginationStackPanel.Children.Add(new Button
            {
                Content = pageNumber,
                Margin = new Thickness(0, 0, 5, 0),
                Command = PageCommand,
                CommandParameter = pageNumber,
                Style = pageNumber == CurrentPage ? ActiveButtonStyle : ButtonStyle
            });
        }
    }

    private void previousButton_Click(object sender, RoutedEventArgs e)
    {
        // The clamp keeps the requested page at 1 or more.
        var previousPage = Math.Max(CurrentPage - 1, 1);
        PageCommand?.Execute(previousPage);
    }

    private void firstButton_Click(object sender, RoutedEventArgs e)
    {
        PageCommand?.Execute(1);
    }

    private void lastButton_Click(object sender, RoutedEventArgs e)
    {
        PageCommand?.Execute(Pages);
    }

    private void nextButton_Click(object sender, RoutedEventArgs e)
    {
        // Clamped to Pages in the same way, so the command never receives a page past the last
        // one.
        var pageToDisplay = Math.Min(CurrentPage + 1, Pages);
        PageCommand?.Execute(pageToDisplay);
    }

    private Visibility ConvertToVisibility(bool visible)
    {
        // Hidden rather than Collapsed keeps the space of an absent button, so the row does not
        // shift when navigation buttons appear or vanish.
        return visible ? Visibility.Visible : Visibility.Hidden;
    }
}
